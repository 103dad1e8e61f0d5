/*
 * Holds three Inspector-set colors for tutorial, unit practice and story entries.
 */
using UnityEngine;
using Ord.Client.Menu;

public class CUIQuestChoiceColor : MonoBehaviour
{
    public Color TutorialColor;     // チュートリアル色
    public Color UnitStudyColor;    // 戦闘ユニット練習色
    public Color StoryColor;        // ストーリー色
}
