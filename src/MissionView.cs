using UnityEngine;

/// <summary>
/// The mission window's widgets: title, three stars, the reward coins (marked once the level has
/// three stars) and the three mission texts.
/// </summary>
public class MissionView : WindowView
{
    public GameObject closeBt;
    public GameObject playBt;
    public UILabel title;
    public UISprite[] stars = new UISprite[3];
    public UILabel coin;
    public UISprite rewardGot;
    public UILabel[] contents = new UILabel[3];

    public void SetStars(int num)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].spriteName = i < num ? "star" : "star_gray";
        }
    }

    public void SetGetReward(bool got)
    {
        rewardGot.enabled = got;
    }

    public void SetCoin(int coins)
    {
        coin.text = coins.ToString();
    }

    public void SetContent(int index, string text)
    {
        contents[index].text = text;
    }
}
