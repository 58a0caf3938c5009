using System.IO;
using Google.Protobuf;
using Mars;

/// <summary>
/// PC mode's protobuf bodies. The client's requests carry one int32 field (number 1): the cast
/// password, the heartbeat's index; the game server's answers are S2C messages.
/// </summary>
public class ProtobufferManager
{
    public static readonly ProtobufferManager instance = new ProtobufferManager();

    /// <summary>The four-digit code as a body, or null when it is no number.</summary>
    public byte[] EncodePassword(string password)
    {
        int code;
        return int.TryParse(password, out code) ? EncodeField(code) : null;
    }

    public byte[] EncodeHeartbeat(int heartIndex)
    {
        return EncodeField(heartIndex);
    }

    /// <summary>The whole message that leaves the cast (protocol MiracastQuitError, as the server's quit), sent as is.</summary>
    public byte[] EncodePc_Leave_Miracast()
    {
        return MsgBase.EncodeGameServerData((int)ServerType.MiracastQuitError, EncodePassword(PCModeManager.instance.password) ?? new byte[0]);
    }

    public S2C.pc_enter_miracast_resp DecodePasswordVerify(byte[] data)
    {
        return S2C.pc_enter_miracast_resp.Parser.ParseFrom(data);
    }

    public S2C.send_miracast_data_message DecodeMiracastData(byte[] data)
    {
        return S2C.send_miracast_data_message.Parser.ParseFrom(data);
    }

    static byte[] EncodeField(int value)
    {
        var stream = new MemoryStream();
        var output = new CodedOutputStream(stream);
        output.WriteTag(1, WireFormat.WireType.Varint);
        output.WriteInt32(value);
        output.Flush();
        return stream.ToArray();
    }
}
