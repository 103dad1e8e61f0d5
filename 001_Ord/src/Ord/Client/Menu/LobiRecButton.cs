/*
 * Runs the recording option panel and the elapsed-time label for CLobiRecController. Initialize
 * must be called first: it stores the controller, finds the panel buttons and the timer by child
 * path, binds their clicks and hides the timer. Each toggle shows or hides an overlay and passes
 * the choice to the controller's pending flags, and the all-play and battle choices switch each
 * other off. Yes and No hand over to the controller to commit or discard the choices, and
 * RefleshButton redraws the overlays from the pending flags.
 */
namespace Ord.Client.Menu
{
    using UnityEngine;

    public class LobiRecButton : MonoBehaviour
    {
        private UIButton AllRecOnButton;
        private UIButton AllRecOffButton;
        private UIButton BattleRecOnButton;
        private UIButton BattleRecOffButton;
        private UIButton CastOnButton;
        private UIButton CastOffButton;
        private UIButton OptionYesButton;
        private UIButton OptionNoButton;
        private UIButton TestButton;
        private UIButton TestButton2;
        private UILabel TimerText;
        private CLobiRecController Controller;

        /// <summary>
        /// The object stored as AllRecOffButton sits at the "On" path. It is shown while the option
        /// is chosen, and clicking it turns the option off. The battle and cast buttons follow the
        /// same pattern.
        /// </summary>
        public void AllRecOff()
        {
            this.AllRecOffButton.gameObject.SetActive(false);
            this.Controller.AllRecOff();
        }

        /// <summary>
        /// Turning all-play on also turns battle recording off, and BattleRecOn does the reverse,
        /// so after any toggle at most one of the two is pending.
        /// </summary>
        public void AllRecOn()
        {
            this.AllRecOffButton.gameObject.SetActive(true);
            this.Controller.AllRecOn();
            this.BattleRecOff();
        }

        public void BattleRecOff()
        {
            this.BattleRecOffButton.gameObject.SetActive(false);
            this.Controller.BattleRecOff();
        }

        public void BattleRecOn()
        {
            this.BattleRecOffButton.gameObject.SetActive(true);
            this.Controller.BattleRecOn();
            this.AllRecOff();
        }

        public void CastOff()
        {
            this.CastOffButton.gameObject.SetActive(false);
            this.Controller.CastOff();
        }

        public void CastOn()
        {
            this.CastOffButton.gameObject.SetActive(true);
            this.Controller.CastOn();
        }

        /// <summary>
        /// Hides the panel only; the pending flags keep their values.
        /// </summary>
        public void CloseOptionView()
        {
            base.transform.FindChild("Options").gameObject.SetActive(false);
        }

        /// <summary>
        /// Every path must exist under this object, since each lookup's result is used directly.
        /// </summary>
        private void GetUI()
        {
            this.AllRecOnButton = base.transform.FindChild("Options/Back/AllRec/Off").GetComponent<UIButton>();
            this.AllRecOffButton = base.transform.FindChild("Options/Back/AllRec/On").GetComponent<UIButton>();
            this.BattleRecOnButton = base.transform.FindChild("Options/Back/BattleRec/Off").GetComponent<UIButton>();
            this.BattleRecOffButton = base.transform.FindChild("Options/Back/BattleRec/On").GetComponent<UIButton>();
            this.CastOnButton = base.transform.FindChild("Options/Back/Cast/Off").GetComponent<UIButton>();
            this.CastOffButton = base.transform.FindChild("Options/Back/Cast/On").GetComponent<UIButton>();
            this.OptionYesButton = base.transform.FindChild("Options/Back/yes").GetComponent<UIButton>();
            this.OptionNoButton = base.transform.FindChild("Options/Back/No").GetComponent<UIButton>();
            this.TimerText = base.transform.FindChild("Rec_Button/Timer").GetComponent<UILabel>();
            this.TestButton = base.transform.FindChild("Options/Back/TestButton").GetComponent<UIButton>();
            this.TestButton2 = base.transform.FindChild("Options/Back/TestButton2").GetComponent<UIButton>();
        }

        public void HideTimer()
        {
            this.TimerText.gameObject.SetActive(false);
        }

        /// <summary>
        /// The controller is stored before the handlers are bound and before anything reads its
        /// flags.
        /// </summary>
        public void Initialize(CLobiRecController controller)
        {
            this.SetController(controller);
            this.GetUI();
            this.SetFunc();
            this.HideTimer();
        }

        private void OnOptionNo()
        {
            this.Controller.OnCancelButton();
        }

        private void OnOptionYes()
        {
            this.Controller.OnStartButton();
        }

        /// <summary>
        /// Builds a filter with a single flag, written as {"flags":[...]}, and opens the video list
        /// filtered by it.
        /// </summary>
        private void OnTestButton()
        {
            CLobiRecController.MetaData data = new CLobiRecController.MetaData();
            data.AddFlag("Aランク");
            string metaString = data.BuildMetaString();
            CLobiRecController.Instance.OpenMovieList_MetaSearch(metaString);
        }

        /// <summary>
        /// Search mode makes the id an array, giving {"playerid":["TESTPL01"]} as the list filter.
        /// </summary>
        private void OnTestButton2()
        {
            CLobiRecController.MetaData data = new CLobiRecController.MetaData();
            data.SetPlayerID("TESTPL01");
            data.SetSearchMode(true);
            string metaString = data.BuildMetaString();
            CLobiRecController.Instance.OpenMovieList_MetaSearch(metaString);
        }

        /// <summary>
        /// Redraws from the pending flags each time the panel opens, so the overlays reflect
        /// earlier edits or a cancel.
        /// </summary>
        public void OpenOptionView()
        {
            base.transform.FindChild("Options").gameObject.SetActive(true);
            this.RefleshButton();
        }

        public void RefleshButton()
        {
            this.AllRecOffButton.gameObject.SetActive(this.Controller.bRecAll_Temp);
            this.BattleRecOffButton.gameObject.SetActive(this.Controller.bRecBattle_Temp);
            this.CastOffButton.gameObject.SetActive(this.Controller.bRecVoice_Temp);
        }

        private void SetController(CLobiRecController controller)
        {
            this.Controller = controller;
        }

        private void SetFunc()
        {
            EventDelegate.Set(this.AllRecOnButton.onClick, new EventDelegate.Callback(this.AllRecOn));
            EventDelegate.Set(this.AllRecOffButton.onClick, new EventDelegate.Callback(this.AllRecOff));
            EventDelegate.Set(this.BattleRecOnButton.onClick, new EventDelegate.Callback(this.BattleRecOn));
            EventDelegate.Set(this.BattleRecOffButton.onClick, new EventDelegate.Callback(this.BattleRecOff));
            EventDelegate.Set(this.CastOnButton.onClick, new EventDelegate.Callback(this.CastOn));
            EventDelegate.Set(this.CastOffButton.onClick, new EventDelegate.Callback(this.CastOff));
            EventDelegate.Set(this.OptionYesButton.onClick, new EventDelegate.Callback(this.OnOptionYes));
            EventDelegate.Set(this.OptionNoButton.onClick, new EventDelegate.Callback(this.OnOptionNo));
            EventDelegate.Set(this.TestButton.onClick, new EventDelegate.Callback(this.OnTestButton));
            EventDelegate.Set(this.TestButton2.onClick, new EventDelegate.Callback(this.OnTestButton2));
        }

        /// <summary>
        /// Formats whole seconds as hh:mm:ss; 0xe10 is 3600. For example, 3725.4 becomes 3725,
        /// which is 1 h, (3725−3600)/60 = 2 min and 3725 % 60 = 5 s, giving "01:02:05". Fractions
        /// are dropped, and hours above 99 show more than two digits.
        /// </summary>
        public void SetTime(float time)
        {
            int totalSeconds = (int) time;
            int hours = totalSeconds / 3600;
            int minutes = (totalSeconds - (hours * 0xe10)) / 60;
            int seconds = totalSeconds % 60;
            this.TimerText.text = hours.ToString("D2") + ":" + minutes.ToString("D2") + ":" + seconds.ToString("D2");
        }

        private void Start()
        {
        }

        public void ViewTimer()
        {
            this.TimerText.gameObject.SetActive(true);
        }
    }
}
