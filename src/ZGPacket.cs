using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// 서버 응답을 받는 함수.
/// </summary>
public delegate void ZGServerReceive(JSONObject json);

/// <summary>
/// Base of the game server's packets. ZGWWW.Connect asks the packet for its fields (SetField),
/// sends them, and on a good reply runs Complete and then _serverReceive; on a failed request or
/// an error code it runs ErrorFunc. _serverReceive is read when the reply arrives.
/// </summary>
public abstract class ZGPacket
{
    public SERVER_PACKET _packetType = SERVER_PACKET.NONE;

    public ZGServerReceive _serverReceive = null;

    protected virtual void SetField(JSONObject json)
    {
    }

    protected virtual void Complete(JSONObject json)
    {
    }

    protected virtual void ErrorFunc(int errorCode)
    {
        ZGLog.LogError(ZGLog.Msg("[server error] ", _packetType.ToString(), " => ", errorCode.ToString()));
    }

    public void MakeField(JSONObject json)
    {
        SetField(json);
    }

    public void Receive(JSONObject json)
    {
        Complete(json);
        if (_serverReceive != null)
        {
            _serverReceive(json);
        }
    }

    public void Error(int errorCode)
    {
        ErrorFunc(errorCode);
    }
}
