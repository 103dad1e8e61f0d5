/*
 * When fillWithDummyData is set and a text list is assigned, Start adds 30 lines, 00000 through
 * 00029, zero-padded to five digits.
 */
using UnityEngine;


namespace Ord.Client.Bradelin
{
    public class CWindowTest : MonoBehaviour
    {
        public	UITextList	textList;
        public	bool		fillWithDummyData;

        private void Start()
        {
            if(fillWithDummyData && textList != null)
            {
                for ( int i = 0; i < 30; ++i )
                    textList.Add( string.Format( "{0:00000}", i ) );
            }
        }
    }

}
