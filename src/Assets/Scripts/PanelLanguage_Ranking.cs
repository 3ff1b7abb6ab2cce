/*
 * Sets the eight captions of the ranking panel once, at Start, from the DefineLanguage tables at
 * the language index chosen in GlobalVariable. Later language changes do not update them, because
 * Update is empty.
 */
using UnityEngine;

public class PanelLanguage_Ranking : MonoBehaviour
{
    public UILabel rich;
    public UILabel master;
    public UILabel onlinetime;
    public UILabel rank;
    public UILabel level;
    public UILabel playername;
    public UILabel achievement;
    public UILabel reward;

    void Start()
    {
        InitTextPanelRanking(GlobalVariable.Instance.indexLanguage);
    }
    void Update()
    {
    }
    /// <summary>
    /// All eight DefineLanguage arrays are read at the same index. Each table therefore needs an
    /// entry for every language index; otherwise an IndexOutOfRangeException stops the remaining
    /// labels from being set.
    /// </summary>
    void InitTextPanelRanking(int index)
    {
        rich.text = DefineLanguage.RankingRich[index];
        master.text = DefineLanguage.RankingMaster[index];
        onlinetime.text = DefineLanguage.RankingOnlineTime[index];
        rank.text= DefineLanguage.RankingRank[index];
        level.text = DefineLanguage.RankingLevel[index];
        playername.text = DefineLanguage.RankingName[index];
        achievement.text = DefineLanguage.RankingAchievement[index];
        reward.text = DefineLanguage.Ranking3Reward[index];
    }
}
