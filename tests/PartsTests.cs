using System.Linq;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void CoinPopUp_RisesFadesAndGoesBackToItsPool_AndAnUnknownPoolGivesNull()
    {
        GameObject popUp = UILoader.S.SpawnCoinReward();
        popUp.GetComponent<CoinReward>().ShowCoinRewardEffect(new Vector3(0, 100, 0), 1234);
        Text text = Get<Text>(popUp.GetComponent<CoinReward>(), "m_TextCoinNum");
        Assert.Equal("1.23K", text.text);
        Wait(0.4f);
        Assert.InRange(popUp.transform.localPosition.y, 150, 170);
        Assert.True(popUp.activeSelf);
        Wait(0.9f);
        Assert.False(popUp.activeSelf);
        Assert.Equal(0, text.color.a);
        Assert.Same(popUp, UILoader.S.SpawnCoinReward());

        Assert.True(UILoader.S.SpawnWineObj().activeSelf);

        GameObject wine = null;
        string log = null;
        Restart(() => log = Log(() => wine = UILoader.S.SpawnWineObj()));
        Assert.Null(wine);
        Assert.Contains("[E] SpawnCoinReward, wine obj is null", log);
    }

    [Fact]
    public void HoldToRepeat_CallsAtOnceAndEveryInterval_UntilReleaseOrNotInteractable()
    {
        ButtonClickStay stay = new GameObject("stay").AddComponent<ButtonClickStay>();
        int calls = 0;
        stay.clickAction = () => calls++;
        Frame();
        stay.OnPointerDown(new PointerEventData());
        Assert.Equal(1, calls);
        Wait(2.1f);
        Assert.Equal(3, calls);
        stay.OnPointerUp(new PointerEventData());
        Wait(2);
        Assert.Equal(3, calls);

        stay.OnPointerDown(new PointerEventData());
        stay.GetComponent<Button>().interactable = false;
        Wait(2);
        Assert.Equal(4, calls);
        stay.OnPointerDown(new PointerEventData());
        Assert.Equal(4, calls);
    }

    [Fact]
    public void Centering_PlacesTheTwoPartsAsAPairAroundTheMiddle()
    {
        Image image = new GameObject("image").AddComponent<Image>();
        image.sprite = Sprite.Create(new Texture2D(40, 40), new Rect(0, 0, 40, 40), new Vector2(0.5f, 0.5f));
        Text text = new GameObject("text").AddComponent<Text>();
        text.text = "0123456789";
        text.fontSize = 20;
        UICenterHelper.CenterImageWithText(image, text, 10);
        Assert.Equal(-55, image.transform.localPosition.x);
        Assert.Equal(-25, text.transform.localPosition.x);

        Text first = new GameObject("first").AddComponent<Text>();
        first.text = "012345";
        first.fontSize = 20;
        UICenterHelper.CenterTextWithText(first, text, 10);
        Assert.Equal(-55, first.transform.localPosition.x);
        Assert.Equal(-15, text.transform.localPosition.x);
    }

    [Fact]
    public void DeveloperScripts_RunWhenAddedToASceneObject()
    {
        string log = Log(() =>
        {
            new GameObject("son").AddComponent<Son>();
            new GameObject("local").AddComponent<UILocalPosUpdate>().transform.localEulerAngles = new Vector3(0, 0, 90);
            new GameObject("test").AddComponent<test>();
            Frame();
        });
        Assert.Contains("3\n3\n3\n", log.Replace("\r", ""));
        Assert.Contains("(10.00, 0.00, 0.00)", log);

        ScrollRectTest scroll = new GameObject("scroll").AddComponent<ScrollRectTest>();
        Frame();
        Assert.Equal(0.5f, scroll.s.verticalNormalizedPosition);
        new GameObject("timer").AddComponent<TimerTest>();
        Host.PressKey(KeyCode.Alpha0);
        Frame();
        Host.PressKey(KeyCode.A);
        Frame();
        Assert.Equal(0, scroll.s.verticalNormalizedPosition);
        log = Log(() =>
        {
            Wait(2);
            Host.PressKey(KeyCode.Alpha0);
            Frame();
            Wait(3);
        });
        Assert.Contains("CustomTimer: 4 s left", log);
        Assert.Contains("CustomTimer: 0 s left", log);
        Assert.DoesNotContain("CustomTimer: 3 s left", log);

        new GameObject("shader").AddComponent<ShaderLoadTest>();
        Frame();
        ShaderLoadTest shader = new GameObject("shader").AddComponent<ShaderLoadTest>();
        Frame();
        Image mask = shader.GetComponentsInChildren<Image>().Single();
        Assert.Equal("mask(Clone)", mask.name);
        Assert.Equal("UI/UIClipImage", mask.material.shader.name);
        Assert.Null(((GameObject)Resources.Load("mask")).GetComponent<Image>().material);
    }
}
