using UnityEngine;

/// <summary>
/// 로그 출력과 문자열 조합. Msg joins its parts in order with nothing between them.
/// </summary>
public static class ZGLog
{
    public static string Msg(params string[] values)
    {
        return string.Concat(values);
    }

    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
