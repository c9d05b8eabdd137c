using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PurchaseTest : GameTest
{
    [Fact]
    public void ZenModeNeedsThePurchaseThenTogglesAndBeansChaseThePlayer()
    {
        Host.Start("Earth");
        string screen = Run("wait 1", "click ZenmodeButton", "wait 40", "show Canvas");
        Assert.False(LevelManager.access.Zenmode);
        Assert.Contains("PurchaseWindow  (0.00, 0.00)  group alpha 1.00", screen);
        Run("click PurchaseTouchPad", "wait 40");

        Buy();
        Assert.Contains("\"禅模式：开\"", Run("click ZenmodeButton", "show Canvas/ZenmodeButton/"));
        Assert.Contains("\"禅模式：关\"", Run("click ZenmodeButton", "show Canvas/ZenmodeButton/"));

        // 再开禅模式：没有教程，错过的豆子追向玩家而不变成黑豆
        Assert.DoesNotContain("TutorialText", Run("click ZenmodeButton", "click StartButton", "wait 30", "show Canvas/TutorialText"));
        int blackies = Count("WanderBlacky") + Count("ChaseBlacky");
        RunUntil(() => Count("RandomMoveBean") == 0);
        Assert.NotNull(Host.Find("BeanBurst"));
        Assert.Equal(blackies, Count("WanderBlacky") + Count("ChaseBlacky"));
    }

    [Fact]
    public void MbeIsLockedUntilBoughtAndEarthIsNot()
    {
        Host.Start("Earth");
        Run("wait 1");
        Assert.Null(Host.Find("Lock"));
        Host.Start("MBE");
        Assert.Contains("StartButton/Lock", Run("wait 1", "show Canvas/StartButton/Lock"));
        Assert.Contains("PurchaseWindow  (0.00, 0.00)  group alpha 1.00", Run("click StartButton", "wait 40", "show Canvas/PurchaseWindow"));
        Assert.False(LevelManager.access.hasLevelStarted);
        Assert.DoesNotContain("PurchaseWindow", Run("click PurchaseTouchPad", "wait 40", "show Canvas/PurchaseWindow"));
    }

    [Fact]
    public void PaymentRecoveryUnlocksOnlyWhatTheServerRecordsAsPaid()
    {
        Host.Start("MBE");
        Run("click MenuButton", "wait 60");
        var recover = Get<Button>("PaymentRecoveryButton");
        // 服务器没开：按钮恢复，什么也不解锁
        Run("click PaymentRecoveryButton");
        Assert.False(recover.interactable);
        RunUntil(() => recover.interactable);
        PayServer.Start();
        try
        {
            // 未付款
            Run("click PaymentRecoveryButton");
            RunUntil(() => recover.interactable);
            Assert.False(EncryptionManager.access.GetPInfo("p1"));
            Assert.NotNull(Host.Find("Lock"));

            // 付款（测试自己的调用）：记下 p1，锁消失，购买窗口关闭
            PayServer.MarkDevicePaid(SystemInfo.deviceUniqueIdentifier);
            Run("click StartButton", "wait 40", "click PaymentRecoveryButton");
            RunUntil(() => EncryptionManager.access.GetPInfo("p1"));
            Run("wait 40");
            Assert.Null(Host.Find("Lock"));
            Assert.Null(Host.Find("PurchaseWindow"));
        }
        finally
        {
            PayServer.Stop();
        }
    }

    [Fact]
    public void WeChatPayOrderIsAnsweredUnpaidAndPaidPropsAreDelivered()
    {
        PayServer.Start();
        try
        {
            Host.Start("WeChatPay");
            var pay = Get<WeChatPayTest>("WeChatPayTest");
            Run("wait 1", "click PayBtn");
            RunUntil(() => Host.Find("clientText") != null);
            Assert.Contains("\"...收到微信客户端的支付结果:失败\"", Run("show WeChatPayTest/PayResult/clientText"));

            PayServer.MarkOrderPaid(pay.prepayid);
            RunUntil(() => Get<Text>("serverText").text != "");
            Assert.Equal("...现在收到服务器发放的道具", Get<Text>("serverText").text);
            RunUntil(() => PayServer.IsOrderDelivered(pay.prepayid));
            // 先关掉支付界面再停服务器：对端关闭后接收线程空转，这时 Abort 会让 Mono 崩溃
            Object.Destroy(pay.gameObject);
            Run("wait 1");
        }
        finally
        {
            PayServer.Stop();
        }
    }
}
