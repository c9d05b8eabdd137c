/*
 * Debug helper that maps keyboard keys to notice popups and to resets of stored PlayerPrefs
 * values. The panel manager is looked up once in Start, and each later key press builds a message
 * and sends it through that reference. Keys A and F call ShowVisitorNotice; S, D, G and H call
 * ShowNotice.
 */
using UnityEngine;

public class TestCode : MonoBehaviour
{
    private AAPanelManager aa_panel_manager;
    private string msg = string.Empty;
    void Start()
    {
        // GameObject.Find with a slash path needs AAPanelManager as a child of a root object named
        // LevelManagers; if it is not found, calling GetComponent on null throws.
        aa_panel_manager = GameObject.Find("LevelManagers/AAPanelManager").GetComponent<AAPanelManager>();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Q deletes these three keys, so later PlayerPrefs reads find them absent.
            PlayerPrefs.DeleteKey("id");
            PlayerPrefs.DeleteKey("sum_online_time");
            PlayerPrefs.DeleteKey("last_datetime");
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            // L repeats the Start lookup, which replaces a reference left stale after the panel
            // object is recreated.
            aa_panel_manager = GameObject.Find("LevelManagers/AAPanelManager").GetComponent<AAPanelManager>();
            Debug.Log("AAPanelManager加载完成");
        }

        if(Input.GetKeyDown(KeyCode.A))
        {
            msg = "您当前为游客账号，根据国家相关规定，游客账号享有60分钟游戏体验时间。登记实名信息后可深度体验。"
                            + "剩余："+remaining_time(AAUserType.VISITOR);
            aa_panel_manager.ShowVisitorNotice(msg); 
        }

        if(Input.GetKeyDown(KeyCode.S))
        {
            msg = "根据国家相关规定，未成年人每日游戏时间不得超过1.5小时,法定节假日不得超过3小时。"
                            + "剩余："+remaining_time(AAUserType.YOUNG_U16);
            aa_panel_manager.ShowNotice(msg); 
        }

        if(Input.GetKeyDown(KeyCode.D))
        {
            // D appends a fixed ten-minute text and does not query AATimeManager.
            msg = "今日剩余游戏时长已不足10分钟，请注意休息。"
                            + "剩余："+"10分钟";
            aa_panel_manager.ShowNotice(msg); 
        }

        if(Input.GetKeyDown(KeyCode.F))
        {
            msg = "您的游戏体验时长已达60分钟。登记实名信息后可深度体验。";
            aa_panel_manager.ShowVisitorNotice(msg); 
        }

        if(Input.GetKeyDown(KeyCode.G))
        {
            msg = "根据国家相关规定，每日22:00至次日8:00未成年人不可登录游戏。";
            aa_panel_manager.ShowNotice(msg); 
        }

        if(Input.GetKeyDown(KeyCode.H))
        {
            msg = "今日游戏时长已耗尽，明天将会恢复，请离开休息吧。";
            aa_panel_manager.ShowNotice(msg); 
        }
    }

    private string remaining_time(AAUserType user_type=AAUserType.NULL)
    {
        // The value from RemainingTime is divided by 60 before the minutes suffix is added, so
        // 3600 becomes 60 followed by 分钟.
        return (AATimeManager.access.RemainingTime(user_type)/60).ToString() + "分钟";
    }
}
