/*
 * Counts a repeated action in shared Data and unlocks Steam achievements through SteamUserStats,
 * setting one only after reading it as still locked.
 */
using Steamworks;
using UnityEngine;

/// <summary>
/// 実績を貰うコンポーネント 
/// </summary>
public class Achievement : Singleton<Achievement> 
{
    /// <summary>
    /// 切腹回数加算 
    /// </summary>
    public void AddRitualCount()
    {
        Data.RitualCount++;

        // Equality fires exactly once, when the count reaches 100.
        if ( Data.RitualCount == 100 )
        {
            //解除
            GetAchieve( "KENJA-TIME" );
        }
    }

    /// <summary>
    /// 実績取得 
    /// </summary>
    public void GetAchieve( string achieveID )
    {
        //解除済みならスルー 
        bool check = false;
        string id = "ACHIEVEMENT_" + achieveID;
        // If the status read fails, nothing is set.
        if ( SteamUserStats.GetAchievement( id , out check ) == true && check == false )
        {
            //実績取得 
            SteamUserStats.SetAchievement( id );
        }
        // Runs on every call, even when nothing changed.
        SteamUserStats.StoreStats();
    }
}
