/*
 * Shows one extra-potential row with its name, its description and an obtained or not-obtained
 * look. Obtained rows hide the dark overlay, show the obtained effects and restart their particles
 * and tweens. Rows not obtained show the overlay and hide the effects. Every attached object is
 * optional and is skipped when unassigned. Clear returns the row to the not-obtained look with
 * empty labels, and the result screen calls it before refilling the row.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
    public class CUIPurchaseGachaResultItem : MonoBehaviour
    {
        [System.Serializable]
        public class AttachObject
        {
            public UILabel NameLabel;
            public UILabel DescriptionLabel;

            public UISprite BlackSprite;

            public GameObject GetObjRoot;
        }
        [Header("参照オブジェクト設定 ※触らない")]
        [SerializeField]
        private AttachObject attach;

        public void Setup(string name, string description, bool isGet)
        {
            if (this.attach.NameLabel != null)
                this.attach.NameLabel.text = name;

            if (this.attach.DescriptionLabel != null)
                this.attach.DescriptionLabel.text = description;

            this.ChangeGetActive(isGet);
        }

        private void ChangeGetActive(bool isGet)
        {
            if (isGet)
            {
                if (this.attach.GetObjRoot != null)
                {
                    // 暗転したままになったので、切り替えてみる
                    this.attach.GetObjRoot.SetActive(false);
                    // Once the object is active again, the effects under it restart from the
                    // beginning, so the obtained animation plays each time the row is set up.
                    this.attach.GetObjRoot.SetActive(true);
                    CUIPurchaseGachaResultItem.InitChildPerticle(this.attach.GetObjRoot.transform);
                    CUIPurchaseGachaResultItem.InitChildTween(this.attach.GetObjRoot.transform);
                }

                if (this.attach.BlackSprite != null)
                    this.attach.BlackSprite.gameObject.SetActive(false);
            }
            else
            {
                if (this.attach.GetObjRoot != null)
                    this.attach.GetObjRoot.SetActive(false);

                if (this.attach.BlackSprite != null)
                    this.attach.BlackSprite.gameObject.SetActive(true);
            }
        }

        private static void InitChildPerticle(Transform root)
        {
            // Only active particle systems are found, since inactive children are not included.
            ParticleSystem[] childAry = root.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < childAry.Length; i++)
                childAry[i].Play();
        }

        private static void InitChildTween(Transform root)
        {
            UITweener[] childAry = root.GetComponentsInChildren<UITweener>();

            if (childAry == null)
                childAry = new UITweener[0];

            for (int i = 0; i < childAry.Length; i++)
            {
                // Resetting before PlayForward restarts a tween that already finished instead of
                // leaving it at its end.
                childAry[i].ResetToBeginning();
                childAry[i].PlayForward();
            }
        }
        public void Clear()
        {
            if (this.attach.NameLabel != null)
                this.attach.NameLabel.text = string.Empty;

            if (this.attach.DescriptionLabel != null)
                this.attach.DescriptionLabel.text = string.Empty;

            // Matches the not-obtained branch of ChangeGetActive, so a cleared row looks
            // unobtained.
            if (this.attach.GetObjRoot != null)
                this.attach.GetObjRoot.SetActive(false);

            if (this.attach.BlackSprite != null)
                this.attach.BlackSprite.gameObject.SetActive(true);
        }
    }
}
