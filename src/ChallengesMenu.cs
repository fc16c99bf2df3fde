/*
 * Each time the menu is enabled, it fills three challenge banners from the player's saved progress
 * and the challenge tables. For each banner, child 1 is stretched as a progress bar and the Text
 * on child 2 receives the description of the current challenge.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengesMenu : MonoBehaviour
{
    public GameObject banner1;
    public GameObject banner2;
    public GameObject banner3;

    void OnEnable()
    {
        FillBanner1();
        FillBanner2();
        FillBanner3();
    }

    /// <summary>
    /// The bar width is progress divided by the challenge's quantity, times 557, and the bar keeps
    /// its height. For example, 3 of 10 gives 0.3 × 557 = 167.1. Nothing clamps the ratio, so
    /// progress above quantity draws the bar wider than 557.
    /// </summary>
    void FillBanner1()
    {

        (banner1.transform.GetChild(1) as RectTransform).sizeDelta = new Vector2(((float)PlayerData.Instance.currentType1ChallengeProgress / ChallengesCounter.Instance.type1Challenges[PlayerData.Instance.currentType1Challenge].quantity) * 557.0f, (banner1.transform.GetChild(1) as RectTransform).sizeDelta.y);
        banner1.transform.GetChild(2).GetComponent<Text>().text = ChallengesCounter.Instance.type1Descriptions[PlayerData.Instance.currentType1Challenge];
    }

    /// <summary>
    /// Same as FillBanner1, using the type 2 progress, challenge index and descriptions.
    /// </summary>
    void FillBanner2()
    {
        (banner2.transform.GetChild(1) as RectTransform).sizeDelta = new Vector2(((float)PlayerData.Instance.currentType2ChallengeProgress / ChallengesCounter.Instance.type2Challenges[PlayerData.Instance.currentType2Challenge].quantity) * 557.0f, (banner2.transform.GetChild(1) as RectTransform).sizeDelta.y);
        banner2.transform.GetChild(2).GetComponent<Text>().text = ChallengesCounter.Instance.type2Descriptions[PlayerData.Instance.currentType2Challenge];

    }
    /// <summary>
    /// Same as FillBanner1, using the type 3 progress, challenge index and descriptions.
    /// </summary>
    void FillBanner3()
    {
        (banner3.transform.GetChild(1) as RectTransform).sizeDelta = new Vector2(((float)PlayerData.Instance.currentType3ChallengeProgress / ChallengesCounter.Instance.type3Challenges[PlayerData.Instance.currentType3Challenge].quantity) * 557.0f, (banner3.transform.GetChild(1) as RectTransform).sizeDelta.y);
        banner3.transform.GetChild(2).GetComponent<Text>().text = ChallengesCounter.Instance.type3Descriptions[PlayerData.Instance.currentType3Challenge];
    }
}
