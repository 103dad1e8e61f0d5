/*
 * PlayMaker action that starts or stops a camera shake through CMenuMan's ViewController, then
 * finishes without waiting. A start passes m_time and m_Size, a fixed 10 in the speed slot and a
 * delay of 0. Reset leaves m_Size unchanged.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("カメラ振動")]
    public class CActQuakeCamera : CActBase
    {
        public bool m_produceQuake;
        public float m_Size = 10.0f;

        public float m_time = 0.0f;


        private float fDelay = 0.0f;
        private float fFrequency = 10.0f;

        public override void Reset()
        {
            m_produceQuake = true;
            m_time = 0.0f;
        }

        public override void OnEnter()
        {
            if (m_produceQuake)
            {
                Ord.Client.Menu.CMenuMan.Instance.ViewController.Quake(m_time, m_Size, fFrequency, fDelay);
            }
            else
            {
                Ord.Client.Menu.CMenuMan.Instance.ViewController.StopQuake();
            }

            Finish();
        }
    }
}
