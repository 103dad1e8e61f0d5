/*
 * Plays one notice at a time for each crushed unit. Callers queue the party name, illustration,
 * unit type, rarity and defeat pattern, and Update dequeues the next entry whenever the countdown
 * has run out. Each notice re-enables the main object, fills in the label and illustration, starts
 * the defeat animation in a coroutine and hides the illustration when it ends. Notices are spaced
 * 5 seconds apart. The spacing drops to 2.5 seconds when the latest addition left
 * m_HurryTimeSetNum or more entries waiting.
 */
using Ord.Client.Render.UI.SharePanel;
using Ord.Common;
using Ord.Common.Enum;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ord.Client.Common;

namespace Ord.Client.Render.UI
{
    public class CUICrushingTelop : MonoBehaviour
    {
        /// <summary>
        /// 破砕情報
        /// </summary>
        public class CrushTelopData
        {
            public string       partyName;          // 破砕した人のパーティネーム
            public string       unitIllustName;     // 破砕されたユニット
            public eUNIT_TYPE   eUnitType;          // 破砕されたユニットの属性色
            public eRARITY      rarity;             // 破砕されたユニットの星の数
            public eELEMENT     deathPatern;        // 撃破タイプ

            public CrushTelopData()
            {
            }

            public void SetData(string partyName, string unitIllustName, eUNIT_TYPE eUnitType, eRARITY rarity, eELEMENT deathPatern )
            {
                this.partyName = partyName;
                this.unitIllustName = unitIllustName;
                this.eUnitType = eUnitType;
                this.rarity = rarity;
                this.deathPatern = deathPatern;
            }
        }

        // 再生待ちリスト
        Queue<CrushTelopData> m_CrushDataQueue;

        // 破砕されたユニット
        CUIUnitStoneIllust m_cUnitStoneIllust;

        // 演出オブジェクト
        CUIUnitStoneOneShotActions m_cStoneOneShotAction;
        
        // 破砕した人のパーティネーム
        UILabel m_PartyNameLabel;

        // 本体オブジェクト (有効化・無効化用)
        GameObject m_goMainObject;

        // 次を再生するまでの残り時間
        float m_PlayCycleTime;

        // 次を再生するまでの時間
        float m_NextCycleTime = 5.0f;

        // 次を再生するまでの時間 (通常)
        public float m_NextCycleTimeDefault = 5.0f;

        // 次を再生するまでの時間 (短縮時)
        public float m_NextCycleTimeHurry = 2.5f;

        // 短縮モードへ変更する予備情報数(この数以上のテロップが存在するフレームで短縮モードに入る)
        public int m_HurryTimeSetNum = 3;
        

        void Awake()
        {
            m_goMainObject = transform.FindChild("Object").gameObject;

            m_cUnitStoneIllust = transform.FindChild("Object/UI_UnitFrameIllust").GetComponent<CUIUnitStoneIllust>();
            m_cStoneOneShotAction = transform.FindChild("Object/OneShotActions").GetComponent<CUIUnitStoneOneShotActions>();
            m_PartyNameLabel = transform.FindChild("Object/DeathPartyname").GetComponent<UILabel>();

            m_CrushDataQueue = new Queue<CrushTelopData>();
        }

		// Use this for initialization
		void Start () 
        {

        }

        /// <summary>
        /// 初期化
        /// </summary>
        void ResetData()
        {
            // 消しておく(念のため)
            m_goMainObject.SetActive(false);

            // Emptying the queue and zeroing the countdown means the next added entry plays on the
            // following frame at the default spacing.
            m_CrushDataQueue.Clear();

            m_PlayCycleTime = 0.0f;
            m_NextCycleTime = m_NextCycleTimeDefault;
        }

		// Update is called once per frame
		void Update () 
        {
            // While the queue is empty the countdown stays at or below zero, so a newly added
            // entry plays on the next Update without waiting.
            if (0 >= m_PlayCycleTime)
            {
                // リセット時間が切れたら次の情報を再生する
                if (0 < m_CrushDataQueue.Count)
                {
                    PlayCrushingUnitStone(m_CrushDataQueue.Dequeue());

                    // The spacing used here is whatever the most recent AddCrushingUnitStone call
                    // chose. It is not recomputed as the queue drains.
                    m_PlayCycleTime = m_NextCycleTime;
                }
            }
            else
            {
                m_PlayCycleTime -= Time.deltaTime;
            }
        }

        /// <summary>
        /// 再生待ち情報を追加
        /// </summary>
        public void AddCrushingUnitStone(string partyName, string unitIllustName, eUNIT_TYPE eUnitType, eRARITY rarity, eELEMENT deathPatern)
        {
            // After queuing, the spacing is chosen from the queue length. With m_HurryTimeSetNum
            // at 3, the add that leaves three entries waiting switches it to 2.5 seconds, and any
            // add that leaves fewer than three sets it back to 5 seconds.
            CrushTelopData data = new CrushTelopData();
            data.SetData(partyName, unitIllustName, eUnitType, rarity, deathPatern);

            // キューに追加
            m_CrushDataQueue.Enqueue(data);

            // 待ちに余裕がなくなり始めたら・・・
            if (m_HurryTimeSetNum <= m_CrushDataQueue.Count)
            {
                // 再生速度を速くする
                m_NextCycleTime = 2.5f;
            }
            else
            {
                // 再生速度を戻す
                m_NextCycleTime = 5.0f;
            }
        }

        void PlayCrushingUnitStone(CrushTelopData data)
        {
            // The value given is 0.1 seconds under the current spacing, for example 4.9 at the
            // 5-second spacing or 2.4 at 2.5 seconds.
            m_goMainObject.GetComponent<CAutoActiveController>().m_FalseTime = m_NextCycleTime - 0.1f;

            // 情報を再設定して所定の演出再生
            m_goMainObject.SetActive(false);
            // Turning the object off first makes this an actual enable even while the previous
            // notice is still showing, so whatever its components run on enable starts again.
            m_goMainObject.SetActive(true);

            m_PartyNameLabel.text = data.partyName;

            // ユニットイラスト表示を有効にして情報を設定して演出再生
            m_cUnitStoneIllust.gameObject.SetActive(true);
            // The illustration is given eUNIT_TYPE.NONE, while the real unit type goes to the
            // frame sprite on the next line.
            m_cUnitStoneIllust.SetUnitIllust(data.unitIllustName, eUNIT_TYPE.NONE, data.rarity);
            m_cStoneOneShotAction.ChangeFrameSprite(data.eUnitType);

            StartCoroutine(PlayDeathAnim(data.deathPatern));
        }

        /// <summary>
        /// PlayDeathAnimation is called once here, and its return value is used as the wait in
        /// seconds. After that the illustration is hidden until the next notice turns it back on.
        /// </summary>
        IEnumerator PlayDeathAnim(eELEMENT deathPatern)
        {
            // 再生終了までスルー
            yield return new WaitForSeconds(m_cStoneOneShotAction.PlayDeathAnimation(deathPatern));

            // 演出再生完了後はいらないので消しておく
            m_cUnitStoneIllust.gameObject.SetActive(false);
        }

    }
}
