using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AATest : GameTest
{
    public AATest() => Host.Start("Earth");

    const string Panel = "LevelManagers/AAPanelManager/AAPanel";

    // 以 birthday 出生、校验位正确的身份证号
    static string Id(DateTime birthday, string region = "110105")
    {
        string body = region + birthday.ToString("yyyyMMdd") + "001";
        int[] weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
        return body + "10X98765432"[body.Select((c, i) => (c - '0') * weights[i]).Sum() % 11];
    }

    [Fact]
    public void VisitorVerifiesAnIdAndIsThenToldItIsDone()
    {
        string screen = Run("click MenuButton", "wait 60", "click VerificationButton_1", "show " + Panel);
        Assert.Contains("\"您是否要进行实名认证以获得完整游戏体验？\"", screen);
        Assert.Contains("IDEntry/IDInputField", screen);
        Assert.Contains("no active input field named IDInput", Run("type IDInput 110105"));

        Assert.Contains("\"身份号码长度非法\"", Run("type IDInputField 1101051949123100", "click ConfirmButton", "show " + Panel));
        Assert.False(PlayerPrefs.HasKey("id"));
        screen = Run("type IDInputField 11010519491231002X", "click ConfirmButton", "show " + Panel);
        Assert.Contains("\"实名认证成功。\"", screen);
        Assert.DoesNotContain("IDEntry", screen);
        Assert.Equal("11010519491231002X", PlayerPrefs.GetString("id"));
        Assert.Equal(AAUserType.ADULT, AAManager.access.GetAAUserType());

        screen = Run("click CloseButton", "click VerificationButton_1", "show " + Panel);
        Assert.Contains("\"您已完成认证。\"", screen);
        Assert.DoesNotContain("IDEntry", screen);
    }

    [Fact]
    public void TestCodeKeysShowTheNoticesWithTheMinutesLeftAndQForgets()
    {
        PlayerPrefs.SetString("id", "11010519491231002X");
        string screen = Run("wait 600", "press L", "press A", "show " + Panel);
        Assert.Contains("剩余：59分钟\"", screen);
        Assert.Contains("IDEntry", screen);
        Assert.Contains("剩余：89分钟\"", Run("press S", "show " + Panel));
        Assert.Contains("\"今日剩余游戏时长已不足10分钟，请注意休息。剩余：10分钟\"", Run("press D", "show " + Panel));
        Assert.Contains("\"您的游戏体验时长已达60分钟。登记实名信息后可深度体验。\"", Run("press F", "show " + Panel));
        Assert.Contains("\"根据国家相关规定，每日22:00至次日8:00未成年人不可登录游戏。\"", Run("press G", "show " + Panel));
        Assert.Contains("\"今日游戏时长已耗尽，明天将会恢复，请离开休息吧。\"", Run("press H", "show " + Panel));
        Assert.Contains("no key named Esc", Run("press Esc"));
        Assert.True(PlayerPrefs.GetFloat("sum_online_time") >= 10);
        Run("press Q");
        Assert.False(PlayerPrefs.HasKey("id"));
    }

    [Fact]
    public void IdRulesAgeBandsAndDailyPlayTime()
    {
        AAManager aa = AAManager.access;
        DateTime today = DateTime.Now.Date;
        Assert.Equal(IDVerificationCallback.VISITOR, aa.VerifyID(""));
        Assert.Equal(IDVerificationCallback.INVALID_ID_LENGTH, aa.VerifyID("11010519491231002"));
        Assert.Equal(IDVerificationCallback.INVALID_ID_FORMAT, aa.VerifyID("11010519491231002Y"));
        Assert.Equal(IDVerificationCallback.INVALID_ID_REGION, aa.VerifyID(Id(new DateTime(1990, 1, 1), "990105")));
        Assert.Equal(IDVerificationCallback.INVALID_ID_BIRTHDAY, aa.VerifyID("110105" + "19900230" + "0010"));
        Assert.Equal(IDVerificationCallback.INVALID_ID_BIRTHDAY, aa.VerifyID(Id(today.AddDays(1))));
        Assert.Equal(IDVerificationCallback.INVALID_ID_VERIFICATION, aa.VerifyID("110105194912310021"));
        Assert.Equal(AAUserType.VISITOR, aa.GetAAUserType());

        Assert.Equal(IDVerificationCallback.VALID_ID, aa.VerifyID(Id(today.AddYears(-8))));
        Assert.Equal(AAUserType.YOUNG_U8, aa.GetAAUserType());
        aa.VerifyID(Id(today.AddYears(-9)));
        Assert.Equal(AAUserType.YOUNG_U16, aa.GetAAUserType());
        aa.VerifyID(Id(today.AddYears(-16)));
        Assert.Equal(AAUserType.YOUNG_U18, aa.GetAAUserType());
        aa.VerifyID(Id(today.AddYears(-18).AddDays(1)));
        Assert.Equal(AAUserType.YOUNG_U18, aa.GetAAUserType());
        aa.VerifyID(Id(today.AddYears(-18)));
        Assert.Equal(AAUserType.ADULT, aa.GetAAUserType());

        // 当天累计的游戏时间：成年人不限，用完为零；换一天从零开始
        Run("wait 1");
        AATimeManager time = AATimeManager.access;
        Assert.Equal(int.MaxValue, time.RemainingTime(AAUserType.ADULT));
        PlayerPrefs.SetFloat("sum_online_time", 4000);
        Assert.Equal(0, time.RemainingTime(AAUserType.NULL));
        PlayerPrefs.SetString("last_datetime", "2000-01-01");
        Assert.Equal(3600, time.RemainingTime(AAUserType.VISITOR));
    }
}
