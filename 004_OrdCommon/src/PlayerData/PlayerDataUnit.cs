/*
 * A plain record of one owned unit with no logic of its own. It holds a serial, mid_unit, four
 * mid_ex_potential slots, a level, a mid_potential array, a skin, a status, the is_initial_card
 * value and creation and deletion times.
 */
using System;


namespace Ord.Common.PlayerData
{
    public class PlayerDataUnit
    {
        #region Public Method

        // ------ Public Method ------
        public int serial
        { get; set; }

        public int mid_unit
        { get; set; }

        public int mid_ex_potential0
        { get; set; }

        public int mid_ex_potential1
        { get; set; }

        public int mid_ex_potential2
        { get; set; }

        public int mid_ex_potential3
        { get; set; }

        public int lv
        { get; set; }

        /// <summary>
        /// Stays null until assigned, because nothing here allocates it.
        /// </summary>
        public short[] mid_potential
        { get; set; }

        public int mid_skin
        { get; set; }

        public int unit_status
        { get; set; }

        public int is_initial_card
        { get; set; }

        public DateTime create_date
        { get; set; }

        public DateTime delete_date
        { get; set; }
        #endregion
    }

}
