/*
 * A serializable set of client option values with plain properties and no checks. It holds graphic
 * quality, toggles for effects, battle log, skill descriptions, sound effects and voice, plus
 * background music and language bytes.
 */
using System;

namespace Ord.Common.PlayerData
{
    [Serializable]
    public class PlayerDataOption
    {
        #region Public Method
        public byte graphicQality
        { get; set; }

        public bool isEffect
        { get; set; }

        public bool isBattleLog
        { get; set; }

        public bool isSkillDescription
        { get; set; }

        public bool isSoundEffect
        { get; set; }

        public byte BackGroundMusic
        { get; set; }

        public bool isVoice
        { get; set; }

        public byte language
        { get; set; }
        #endregion
    }
}
