/*
 * Checks and stores an 18-character ID number and derives a user type from it. VerifyID runs its
 * checks in order (length, digit format, region prefix, birth date, then check character) and
 * returns the first failure. Only on success does it save the ID in PlayerPrefs under "id".
 * GetAAUserType reads the birth date from the saved ID to compute age, or returns VISITOR when no
 * ID is saved. Awake publishes the instance through the static access field.
 */
using System;
using System.Globalization;
using UnityEngine;

public enum AAState
{
    FIRST_LOGIN = 0,            //首次登陆（第一次开机）
    IS_PLAYING = 1,             //正在游戏中
    PAUSE = 2,                  //暂停游戏（未退出游戏）
    FORCE_QUIT = 9            //强制退出
}


// 定义用户类型及其时间限制
public enum AAUserType
{
    NULL = -1,                  //未登记实名的用户类型
    VISITOR = 0,                //未登记实名的游客
    YOUNG_U8 = 1,               //8岁及以下
    YOUNG_U16 = 2,              //8岁以上，16岁以下
    YOUNG_U18 = 3,              //16岁或16岁以上，18岁以下
    ADULT = 4                   //18岁及以上
}

//计时回调
public enum CheckTimeCallback
{
    NULL=0,                        //检查时间未满足条件
    //未登记实名的客户端退出相关回调
    UNREGISTERED_VISITOR=8,        //提示未登记实名信息的游客游戏体验剩余时间
    UNREGISTERED=9,                //提示未登记实名信息的用户游戏时间剩余时间
    //良好的退出相关回调
    NOTICE_FIRST_LOGIN=101,        //对于未成年人：提示宵禁时间,对于游客：提示游客游戏体验时间
    NOTICE_LAST_TEN=102,            //提示剩余不足10分钟（未成年人）或者不足1分钟（游客）
    //强制退出相关回调
    FORCE_QUIT_VISITOR=901,         //对于游客：剩余游戏体验时间用完，强制退出
    FORCE_QUIT_CURFEW=902,         //对于未成年人：宵禁时间到达，强制退出
    FORCE_QUIT_TIME_OUT=903,        //对于未成年人：游戏时间用完，强制退出
}

//验证实名信息回调
public enum IDVerificationCallback{
    VISITOR=0,                      //无身份信息的游客
    VALID_ID=1,                     //合法的用户实名信息
    INVALID_ID_LENGTH=101,          //身份号码长度非法
    INVALID_ID_REGION=102,          //身份号码的地区号非法
    INVALID_ID_BIRTHDAY=103,        //身份号码中包含非法的日期（年月日）
    INVALID_ID_VERIFICATION=104,    //出生年月日验证错误
    INVALID_ID_FORMAT=105           //身份证格式错误，必需为17位数字加 X 或一位数字
}

public class AAManager : MonoBehaviour
{
    public static AAManager access;

    // 省级行政区代码（身份号码前两位）
    private static readonly string[] regionCodes =
    {
        "11", "12", "13", "14", "15", "21", "22", "23", "31", "32", "33", "34", "35", "36", "37",
        "41", "42", "43", "44", "45", "46", "50", "51", "52", "53", "54", "61", "62", "63", "64", "65",
        "71", "81", "82"
    };

    // 校验位加权因子（ISO 7064 MOD 11-2）
    private static readonly int[] weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };

    private void Awake()
    {
        access = this;
    }

    // 根据已登记的身份号码获取用户类型
    public AAUserType GetAAUserType()
    {
        if (!PlayerPrefs.HasKey("id"))
            return AAUserType.VISITOR;

        // Characters 6 to 13 hold the birth date as yyyyMMdd; ParseExact throws if the saved
        // string does not match that pattern.
        DateTime birthday = DateTime.ParseExact(PlayerPrefs.GetString("id").Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture);
        DateTime today = DateTime.Now.Date;
        int age = today.Year - birthday.Year;
        // 今年生日未到，减一岁
        if (birthday > today.AddYears(-age))
            age--;

        // Ages 8 or below give YOUNG_U8, 9 to 15 give YOUNG_U16, 16 and 17 give YOUNG_U18, and 18
        // or above give ADULT.
        if (age <= 8)
            return AAUserType.YOUNG_U8;
        if (age < 16)
            return AAUserType.YOUNG_U16;
        if (age < 18)
            return AAUserType.YOUNG_U18;
        return AAUserType.ADULT;
    }

    // 验证身份号码，合法则保存
    public IDVerificationCallback VerifyID(string id)
    {
        // A null or empty id is treated as a visitor and nothing is saved.
        if (string.IsNullOrEmpty(id))
            return IDVerificationCallback.VISITOR;

        // Any length other than 18 fails before the content is examined.
        if (id.Length != 18)
            return IDVerificationCallback.INVALID_ID_LENGTH;

        // 前17位为数字，最后一位为数字或X
        for (int i = 0; i < 17; i++)
        {
            if (id[i] < '0' || id[i] > '9')
                return IDVerificationCallback.INVALID_ID_FORMAT;
        }
        // Upper-casing lets a lowercase x pass as the final character.
        char last = char.ToUpperInvariant(id[17]);
        if ((last < '0' || last > '9') && last != 'X')
            return IDVerificationCallback.INVALID_ID_FORMAT;

        // Only the first two digits are checked against the region list.
        if (Array.IndexOf(regionCodes, id.Substring(0, 2)) < 0)
            return IDVerificationCallback.INVALID_ID_REGION;

        // 出生日期必须真实存在且不晚于今天
        DateTime birthday;
        // The date must exist on the calendar, so a value such as month 13 or day 32 fails to
        // parse; a date after today is also rejected.
        if (!DateTime.TryParseExact(id.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday)
            || birthday > DateTime.Now.Date)
            return IDVerificationCallback.INVALID_ID_BIRTHDAY;

        // The weighted sum of the first 17 digits, taken mod 11, indexes the lookup string; for
        // example, remainder 0 requires a final '1' and remainder 2 requires 'X'.
        int sum = 0;
        for (int i = 0; i < 17; i++)
            sum += (id[i] - '0') * weights[i];
        if ("10X98765432"[sum % 11] != last)
            return IDVerificationCallback.INVALID_ID_VERIFICATION;

        // An ID that fails any check is not written, so a previously saved ID stays in place.
        PlayerPrefs.SetString("id", id);
        return IDVerificationCallback.VALID_ID;
    }
}
