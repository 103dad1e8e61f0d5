/*
 * Holds per-map gauge options; GetFightGaugeHP scales the fight gauge base value by the debug
 * factor.
 */
namespace Ord.Client
{
    /// <summary>マップ設定(旧・MapEdit用)</summary>
    public class CMapSetting : CWrapBehaviour
    {
        #region // 継戦ゲージ // ======================
        /// <summary>継戦ゲージの基本値（ＨＰに対する割り合い）</summary>
        public float FightGauge_HP = 5000;
        #endregion

        /// <summary>常に占有ゲージを表示する。</summary>
        public bool OccupationGaugeAlways;
        /// <summary>ゲージ区分をシンプルにする。</summary>
        public bool GaugeTypeSimple;

        /// <summary>少数で返す。</summary>
        public double GetFightGaugeHP()
        {
            // With the default 5000 and a factor of 0.5 this returns 2500.
            return FightGauge_HP * CDebugParam.Instance.FightGaugeFactor;
        }
    }
}
