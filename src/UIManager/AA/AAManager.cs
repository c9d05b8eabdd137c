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
