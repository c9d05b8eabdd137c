using UnityEngine;
using UnityEngine.UI;

public class AAPanelManager : MonoBehaviour
{
    public GameObject Panel;
    public Text NoticeText;
    public Button CloseButton;
    public GameObject IDEntry;          // 身份证输入框和确认按钮
    public InputField IDInputField;
    public Button ConfirmButton;

    void Start()
    {
        CloseButton.onClick.AddListener(HidePanel);
        ConfirmButton.onClick.AddListener(OnConfirmButtonClick);
    }

    // 显示提示
    public void ShowNotice(string msg, string type = "")
    {
        Panel.SetActive(true);
        NoticeText.text = msg;
        IDEntry.SetActive(false);
    }

    // 显示提示及实名认证输入
    public void ShowVisitorNotice(string msg, string type = "")
    {
        Panel.SetActive(true);
        NoticeText.text = msg;
        IDEntry.SetActive(true);
    }

    private void OnConfirmButtonClick()
    {
        switch (AAManager.access.VerifyID(IDInputField.text))
        {
            case IDVerificationCallback.VALID_ID:
                NoticeText.text = "实名认证成功。";
                IDEntry.SetActive(false);
                break;
            case IDVerificationCallback.VISITOR:
                NoticeText.text = "请输入身份证号码。";
                break;
            case IDVerificationCallback.INVALID_ID_LENGTH:
                NoticeText.text = "身份号码长度非法";
                break;
            case IDVerificationCallback.INVALID_ID_REGION:
                NoticeText.text = "身份号码的地区号非法";
                break;
            case IDVerificationCallback.INVALID_ID_BIRTHDAY:
                NoticeText.text = "身份号码中包含非法的日期";
                break;
            case IDVerificationCallback.INVALID_ID_VERIFICATION:
                NoticeText.text = "身份号码校验位错误";
                break;
            case IDVerificationCallback.INVALID_ID_FORMAT:
                NoticeText.text = "身份证格式错误，必需为17位数字加 X 或一位数字";
                break;
        }
    }

    private void HidePanel()
    {
        Panel.SetActive(false);
    }
}
