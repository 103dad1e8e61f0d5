 /*
  * Coroutines that send either a file's bytes or a string as the form field uploadFile in a POST
  * through WWW, then record the outcome in Success and ErrorMessage. The caller must run the
  * enumerator as a coroutine and read Success once it has finished; all calls on one instance
  * share this state.
  */
 using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;

namespace Ord.Client
{
    internal class CFileUpload
    {
        public CFileUpload()
        {
            this.Success = false;
            this.ErrorMessage = null;
        }

        public string ErrorMessage
        {
            get;
            private set;
        }
        public bool Success
        {
            get;
            private set;
        }

        public IEnumerator Upload(string uploadUrl, string filePath)
        {
            WWW www;
            WWWForm wf = new WWWForm();
            byte[] data;
            
            try
            {
                // A missing file ends the coroutine quietly, leaving Success false and
                // ErrorMessage as it was.
                if (!File.Exists(filePath))
                    yield break;

                data = File.ReadAllBytes(filePath);
            }
            catch (System.Exception e)
            {
                this.ErrorMessage = "Failed to Read File : " + filePath;
                Debug.LogError(this.ErrorMessage);
                Debug.LogException(e);
                this.Success = false;
                yield break;
            }


            // The upload sits outside the try because C# forbids yield return inside a try block
            // that has a catch.
            wf.AddBinaryData("uploadFile", data, Path.GetFileName(filePath));
            www = new WWW(uploadUrl, wf);

            // wait
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                this.Success = false;
                this.ErrorMessage = www.error;
                Debug.LogError(uploadUrl + "\r\n" + www.error);
            }
            else
            {
                this.Success = true;
            }

        }

        public IEnumerator UploadString(string uploadUrl, string filename, string text)
        {
            WWW www;
            WWWForm wf = new WWWForm();
            byte[] data;

            // ASCII encoding replaces each character outside the ASCII range with a question mark.
            data = Encoding.ASCII.GetBytes(text);

            wf.AddBinaryData("uploadFile", data, filename);
            www = new WWW(uploadUrl, wf);

            // wait
            yield return www;

            // Any non-empty error text counts as failure; otherwise Success is set and
            // ErrorMessage keeps its earlier value.
            if (!string.IsNullOrEmpty(www.error))
            {
                this.Success = false;
                this.ErrorMessage = www.error;
                Debug.LogError(uploadUrl + "\r\n" + www.error);
            }
            else
            {
                this.Success = true;
            }

        }
    }
}
