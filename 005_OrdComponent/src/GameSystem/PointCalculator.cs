/*
 * Computes the points a player earns from one battle and turns point values into ranks or levels,
 * using per-rank rows from the god rank, event point rank and god level masters. Each point or
 * experience method sums four terms: a win or loss amount that is larger for a PERFECT result, a
 * placement share scaled by rank among joinNumber players, a battle point share capped at the
 * row's base, and a rank or level correction. CalcGodRank and CalcGodLevel walk the master rows
 * recursively from the current rank or level. The public static fields are shared tuning values
 * read by the calculations.
 */
using System;
using Ord.Common;

namespace Ord.Component.GameSystem
{
    public static class PointCalculator
    {
        /// <summary>
        /// Participation-time thresholds in joinTime's unit. At or below zone1, the god rank result
        /// is a flat victory or defeat value; at or below zone2, the rank correction is scaled by
        /// time.
        /// </summary>
        public static int timerevise_zone1 = 60;
        public static int timerevise_zone2 = 180;
        public static int timerevise_victory = 1;
        public static int timerevise_defeat = -1;

        /// <summary>
        /// Maximum god rank points per battle; the lower bound comes from each rank's
        /// Min_godrankpoint.
        /// </summary>
        public static int upperlimit_godrankpoint = 50;

        /// <summary>
        /// If the average rank minus the player's own rank is at or above highrank_diff, the
        /// high-rank correction is used; at or below lowrank_diff, the low-rank one is used;
        /// otherwise the mid correction applies.
        /// </summary>
        public static int highrank_diff = 2;
        public static int lowrank_diff = -2;

        /// <summary>
        /// Below zone1 of gameTime, the battle point time factor is early_time_revise1; from zone1
        /// up to zone2 it is gameTime / zone2; from zone2 on it is 1.
        /// </summary>
        public static int bp_time_revise_zone1 = 110;
        public static int bp_time_revise_zone2 = 180;
        public static float early_time_revise1 = 0.7f;
        
        /// <summary>
        /// 神ポイント計算
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="battlePoint"></param>
        /// <param name="victoryTeam"></param>
        /// <param name="ownTeam"></param>
        /// <param name="victoryType"></param>
        /// <param name="joinTime"></param>
        /// <param name="gameTime"></param>
        /// <param name="averageGodrank"></param>
        /// <param name="ownGodrank"></param>
        /// <param name="joinNumber"></param>
        /// <returns></returns>
        public static int CalcGodRankPoint(int rank, int battlePoint,
            eTEAMID victoryTeam, eTEAMID ownTeam, eVICTORY_TYPE victoryType, 
            int joinTime, int gameTime, int averageGodrank, int ownGodrank, int joinNumber)
        {
            Log.Info(string.Format("rank={0}, bp={1}, victory={2}, team={3}, vtype={4}, time={5}, gtime={6}, average={7}, godrank={8}, num={9}",
                rank, battlePoint, victoryTeam, ownTeam, victoryType, joinTime, gameTime, averageGodrank,ownGodrank,joinNumber));

            float winPoint, rankPoint,battlePoint2,godrankRevise;
            int godrankpoint = 0;

            MGodRankMasterData godData;
            // A god rank with no master row earns 0.
            if( MGodRankMaster.Instance.TryGetMasterData(ownGodrank,out godData) == false )
            {
                return 0;
            }

            // 突出神ランク対策
            if (joinTime <= timerevise_zone1)
            {
                // Short participation bypasses the formula, giving +1 to the winning team and -1
                // to the others.
                if (victoryTeam == ownTeam)
                {
                    godrankpoint = timerevise_victory;
                }
                else
                {
                    godrankpoint = timerevise_defeat;
                }
                return godrankpoint;
            }

            if (victoryTeam == ownTeam)
            {
                if (victoryType == eVICTORY_TYPE.PERFECT)
                {
                    winPoint = godData.Big_victory_point;
                }
                else
                {
                    winPoint = godData.Victory_point;
                }
            }
            else
            {
                if (victoryType == eVICTORY_TYPE.PERFECT)
                {
                    winPoint = godData.Big_defeat_point;
                }
                else
                {
                    winPoint = godData.Defeat_point;
                }
            }

            // Placement share: out of 6 players, rank 1 gets the full Rank_base_point and rank 6
            // gets one sixth of it.
            rankPoint = (float)(godData.Rank_base_point * (joinNumber - rank + 1)) / (float)joinNumber;
            
            float timecontrol = 1.0f;
            if( gameTime < bp_time_revise_zone1)
            {
                timecontrol = early_time_revise1;
            }
            else if (gameTime < bp_time_revise_zone2)
            {
                timecontrol = (float)gameTime / bp_time_revise_zone2;
            }
            // Battle point is measured against the row's maximum shrunk by the time factor, so
            // short games need fewer points for the full share. Example: gameTime 150 gives a
            // factor of 150/180 ≈ 0.83, so with Battle_max_point 1000, a battlePoint of 500 earns
            // 0.6 of Battle_base_point.
            battlePoint2 = godData.Battle_base_point * (battlePoint / (godData.Battle_max_point * timecontrol));

            if (battlePoint2 > godData.Battle_base_point)
            {
                battlePoint2 = godData.Battle_base_point;
            }

            int averagediff = averageGodrank - ownGodrank;

            // 補正
            if (averagediff >= highrank_diff)
            { // 高ランク補正
                godrankRevise = godData.High_rank_point;
            }
            else if (averagediff <= lowrank_diff)
            { // 低ランク補正
                godrankRevise = godData.Low_rank_point;
            }
            else
            { // 同等のランク(Mid)
                godrankRevise = godData.Mid_rank_point;
            }

            // 時間での初期補正
            if (joinTime <= timerevise_zone2)
            {
                // Example: joinTime 120 out of gameTime 240 halves the correction.
                godrankRevise = godrankRevise * ((float)joinTime / gameTime);
            }

            // The float sum is truncated toward zero, then clamped to upperlimit_godrankpoint
            // above and the row's Min_godrankpoint below.
            godrankpoint = (int)(winPoint + rankPoint + battlePoint2 + godrankRevise);

            // 上限下限チェック
            if (godrankpoint > upperlimit_godrankpoint)
            {
                godrankpoint = upperlimit_godrankpoint;
            }
            else if (godrankpoint < godData.Min_godrankpoint)
            {
                godrankpoint = godData.Min_godrankpoint;
            }

            string logstr = string.Format("winpoint={0}, rankpoint={1}, battlepoint={2}, godrankrevise={3}, godrankpoint={4} ",
                winPoint, rankPoint, battlePoint2, godrankRevise, godrankpoint);
            Log.Info(logstr);

            return godrankpoint;
        }

        /// <summary>
        /// 計算神ランクの計算
        /// </summary>
        /// <param name="godrank"></param>
        /// <param name="godrankpoint"></param>
        /// <returns></returns>
        public static int CalcGodRank(int godrank, int godrankpoint)
        {
            // Moves one rank per recursive call while the points are above the current rank's
            // Rankup_point, up to the master's entry count. It also moves down while the points
            // are at or below a non-zero Rankdown_point, down to rank 2. One call can therefore
            // cross several ranks, and a rank with no master row is returned unchanged.
            int godrank2 = godrank;

            MGodRankMasterData godData;
            if (MGodRankMaster.Instance.TryGetMasterData(godrank, out godData) == false)
            {
                return godrank;
            }

            int lower_godrank = 2;
            int upper_godrank = MGodRankMaster.Instance.Count;

            if (godData.Rankup_point < godrankpoint )
            {
                if (godrank < upper_godrank)
                {
                    godrank2 = CalcGodRank(godrank + 1, godrankpoint);
                }
            }
            else if (godData.Rankdown_point >= godrankpoint && godData.Rankdown_point != 0)
            {
                if (godrank > lower_godrank)
                {
                    godrank2 = CalcGodRank(godrank - 1, godrankpoint);
                }
            }
            return godrank2;
        }

        /// <summary>
        /// 戦いの結果、獲得ポイント計算(EventPoint)
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="battlePoint"></param>
        /// <param name="victoryTeam"></param>
        /// <param name="ownTeam"></param>
        /// <param name="victoryType"></param>
        /// <param name="joinTime"></param>
        /// <param name="gameTime"></param>
        /// <param name="averageEventRank"></param>
        /// <param name="ownEventPoint"></param>
        /// <param name="joinNumber"></param>
        /// <returns></returns>
        public static int CalcEventPoint(int rank, int battlePoint,
            eTEAMID victoryTeam, eTEAMID ownTeam, eVICTORY_TYPE victoryType,
            int joinTime, int gameTime, int averageEventRank, int ownEventPoint, int joinNumber)
        {
            Log.Info(string.Format("rank={0}, bp={1}, victory={2}, team={3}, vtype={4}, time={5}, gtime={6}, average={7}, eventpoint={8}, num={9}",
                rank, battlePoint, victoryTeam, ownTeam, victoryType, joinTime, gameTime, averageEventRank, ownEventPoint, joinNumber));

            float      winPoint, rankPoint, battlePointRaw, eventRankRevise;
            int        ownEventRank = 0;

            // The event rank is derived from the player's event point total and selects the master
            // row.
            ownEventRank = CalcEventRank(ownEventPoint);

            MEventPointRankMasterData eventRankData;
            if (MEventPointRankMaster.Instance.TryGetMasterData(ownEventRank, out eventRankData) == false)
            {
                return 0;
            }

            if (victoryTeam == ownTeam)
            {
                if (victoryType == eVICTORY_TYPE.PERFECT)
                {
                    winPoint = eventRankData.Big_victory_point;
                }
                else
                {
                    winPoint = eventRankData.Victory_point;
                }
            }
            else
            {
                if (victoryType == eVICTORY_TYPE.PERFECT)
                {
                    winPoint = eventRankData.Big_defeat_point;
                }
                else
                {
                    winPoint = eventRankData.Defeat_point;
                }
            }

            rankPoint = (float)(eventRankData.Rank_base_point * (joinNumber - rank + 1)) / (float)joinNumber;

            float timecontrol = 1.0f;
            if (gameTime < bp_time_revise_zone1)
            {
                timecontrol = early_time_revise1;
            }
            else if (gameTime < bp_time_revise_zone2)
            {
                timecontrol = (float)gameTime / bp_time_revise_zone2;
            }
            // Same time-scaled battle share as CalcGodRankPoint, capped at Battle_base_point.
            battlePointRaw = (eventRankData.Battle_base_point * ((float)battlePoint / (eventRankData.Battle_max_point * timecontrol)));

            if (battlePointRaw > eventRankData.Battle_base_point)
            {
                battlePointRaw = eventRankData.Battle_base_point;
            }

            int averagediff = averageEventRank - ownEventRank;

            if (averagediff >= highrank_diff)
            { // 高ランク補正
                eventRankRevise = eventRankData.High_rank_point;
            }
            else if (averagediff <= lowrank_diff)
            { // 低ランク補正
                eventRankRevise = eventRankData.Low_rank_point;
            }
            else
            { // 同等のランク(Mid)
                eventRankRevise = eventRankData.Mid_rank_point;
            }

            // 時間での初期補正
            if (joinTime <= timerevise_zone2)
            {
                // Here the correction is raised rather than scaled: joinTime 90 out of gameTime
                // 300 adds (1 - 0.3) × 0.1 = 0.07.
                eventRankRevise += (1 - ((float)joinTime / gameTime)) * 0.1f;
            }

            // The correction multiplies the battle share instead of being added, and the truncated
            // result has no upper or lower clamp.
            int eventpoint = (int)(winPoint + rankPoint + battlePointRaw * eventRankRevise);

            string logstr = string.Format("winpoint={0}, rankpoint={1}, battlepoint={2}, eventrevise={3}, eventpoint={4} ",
                winPoint, rankPoint, battlePointRaw, eventRankRevise, eventpoint);
            
            Log.Info(logstr);

            return eventpoint;
        }

        public static int CalcEventRank( int point )
        {
            // Starts at 1 and adds one for each master row with ID 2 or above whose Rankup_point
            // the points reach, so row order does not matter. Example: rows 2 and 3 with
            // thresholds 0 and 100 give rank 3 for 150 points and rank 2 for 50 points.
            int eventrank = 1;

            foreach (MEventPointRankMasterData data in MEventPointRankMaster.Instance)
            {
                // 2はグローリー
                if (data.ID >= 2 && point >= data.Rankup_point)
                {
                    eventrank++;
                }
            }
            Console.WriteLine("eventrank=" + eventrank);
            return eventrank;
        }

        /// <summary>
        /// 神レベル経験値計算
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="battlePoint"></param>
        /// <param name="victoryTeam"></param>
        /// <param name="ownTeam"></param>
        /// <param name="victoryType"></param>
        /// <param name="ownLevel"></param>
        /// <param name="joinNumber"></param>
        /// <returns></returns>
        public static int CalcGodLevelExp(int rank, int battlePoint,
            eTEAMID victoryTeam, eTEAMID ownTeam, eVICTORY_TYPE victoryType, int ownLevel, int joinNumber)
        {
            Log.Info(string.Format("rank={0}, bp={1}, victory={2}, team={3}, vtype={4}, ownLevel={5}, num={6}",
                rank, battlePoint, victoryTeam, ownTeam, victoryType, ownLevel,joinNumber));

            float winPoint, rankPoint, battlePoint2, godLevelRevise;
            int godrankpoint = 0;

            MGodLevelMasterData godLevelData;
            if (MGodLevelMaster.Instance.TryGetMasterData(ownLevel, out godLevelData) == false)
            {
                return 0;
            }

            if (victoryTeam == ownTeam)
            {
                if( victoryType == eVICTORY_TYPE.PERFECT)
                {
                    winPoint = godLevelData.Big_victory_level_point;
                }
                else
                {
                    winPoint = godLevelData.Victory_level_point;
                }
            }
            else
            {
                if (victoryType == eVICTORY_TYPE.PERFECT)
                {
                    winPoint = godLevelData.Big_defeat_level_point;
                }
                else
                {
                    winPoint = godLevelData.Defeat_level_point;
                }
            }

            rankPoint = (float)(godLevelData.Rank_base_level_point * (joinNumber - rank + 1)) / (float)joinNumber;

            // No time factor here: the battle share is battlePoint over Battle_max_level_point,
            // capped at Battle_base_level_point.
            battlePoint2 = godLevelData.Battle_base_level_point * ((float)battlePoint / (float)godLevelData.Battle_max_level_point);
            if(battlePoint2 > godLevelData.Battle_base_level_point )
            {
                battlePoint2 = godLevelData.Battle_base_level_point;
            }

            godLevelRevise = godLevelData.Level_revise;

            godrankpoint = (int)(winPoint + rankPoint + battlePoint2 + godLevelRevise);

            // Experience is floored at 0 but has no upper limit.
            if (godrankpoint < 0)
            {
                godrankpoint = 0;
            }

            string logstr = string.Format("winpoint={0}, rankpoint={1}, battlepoint={2}, playerlevelrevise={3}, exp={4} ",
                winPoint, rankPoint, battlePoint2, godLevelRevise, godrankpoint);
            Log.Info(logstr);

            return godrankpoint;
        }

        public static int CalcGodLevel(int level, int exp)
        {
            // Climbs one level per recursive call while exp reaches the current level's
            // Rankup_level_point. It stops at a level whose threshold exp does not reach, or which
            // has no master row, and returns that level.
            MGodLevelMasterData godlevelData;
            if (MGodLevelMaster.Instance.TryGetMasterData(level, out godlevelData) == false)
            {
                return level;
            }

            if (godlevelData.Rankup_level_point <= exp)
            {
                return CalcGodLevel(level + 1, exp);
            }

            return level;
        }
    }
}
