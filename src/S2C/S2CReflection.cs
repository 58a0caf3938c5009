// The descriptor of S2C.proto, as protoc (Google.Protobuf.Tools) writes it for that file. The
// placeholder messages have no C# class, so their type infos are null.
using pbr = global::Google.Protobuf.Reflection;
namespace S2C {

  /// <summary>Holder for reflection information generated from S2C.proto</summary>
  public static class S2CReflection {

    /// <summary>File descriptor for S2C.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static S2CReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CglTMkMucHJvdG8SA1MyQyITChF1bmtub3duX21lc3NhZ2VfMCITChF1bmtu",
            "b3duX21lc3NhZ2VfMSITChF1bmtub3duX21lc3NhZ2VfMiITChF1bmtub3du",
            "X21lc3NhZ2VfMyITChF1bmtub3duX21lc3NhZ2VfNCITChF1bmtub3duX21l",
            "c3NhZ2VfNSITChF1bmtub3duX21lc3NhZ2VfNiITChF1bmtub3duX21lc3Nh",
            "Z2VfNyITChF1bmtub3duX21lc3NhZ2VfOCITChF1bmtub3duX21lc3NhZ2Vf",
            "OSIUChJ1bmtub3duX21lc3NhZ2VfMTAiFAoSdW5rbm93bl9tZXNzYWdlXzEx",
            "IhQKEnVua25vd25fbWVzc2FnZV8xMiIUChJ1bmtub3duX21lc3NhZ2VfMTMi",
            "FAoSdW5rbm93bl9tZXNzYWdlXzE0IhQKEnVua25vd25fbWVzc2FnZV8xNSIU",
            "ChJ1bmtub3duX21lc3NhZ2VfMTYiFAoSdW5rbm93bl9tZXNzYWdlXzE3IhQK",
            "EnVua25vd25fbWVzc2FnZV8xOCIUChJ1bmtub3duX21lc3NhZ2VfMTkiFAoS",
            "dW5rbm93bl9tZXNzYWdlXzIwInoKE3NlbmRfdGhhbmtzX21lc3NhZ2USCgoC",
            "aWQYASABKAUSDAoEbmFtZRgCIAEoCRIPCgdjb250ZW50GAMgASgJEgwKBHR5",
            "cGUYBCABKAUSDAoEY2hhdBgFIAEoCBIMCgR0b0lkGAYgASgFEg4KBnVzZXJJ",
            "ZBgHIAEoBSL6AQoac2VuZF9taXJhY2FzdF9kYXRhX21lc3NhZ2USEAoIcGFz",
            "c3dvcmQYASABKAUSDwoHYXNzZXRpZBgCIAEoBRIMCgRkYXRhGAMgASgJEgwK",
            "BHRpbWUYBCABKAUSDQoFc2xvcGUYBSABKAESDwoHcmF0ZVJpZBgGIAEoBRIP",
            "CgdyYXRlUnVuGAcgASgFEg4KBnN0cmlkZRgIIAEoARILCgNicG0YCSABKAUS",
            "DAoEYnBtUhgKIAEoARINCgVzcGVlZBgLIAEoARIMCgRwYWNlGAwgASgFEgoK",
            "AmRpGA0gASgBEgsKA3BvdxgOIAEoBRILCgNzdW0YDyABKAUiKQoVc3RvcF9t",
            "aXJhY2FzdF9tZXNzYWdlEhAKCHBhc3N3b3JkGAEgASgFIjUKFnBjX2VudGVy",
            "X21pcmFjYXN0X3Jlc3ASDgoGcmVzdWx0GAEgASgFEgsKA21zZxgCIAEoCUIG",
            "qgIDUzJDYgZwcm90bzM="));
      pbr::GeneratedClrTypeInfo[] messages = new pbr::GeneratedClrTypeInfo[25];
      messages[21] = new pbr::GeneratedClrTypeInfo(typeof(global::S2C.send_thanks_message), global::S2C.send_thanks_message.Parser, new[]{ "Id", "Name", "Content", "Type", "Chat", "ToId", "UserId" }, null, null, null, null);
      messages[22] = new pbr::GeneratedClrTypeInfo(typeof(global::S2C.send_miracast_data_message), global::S2C.send_miracast_data_message.Parser, new[]{ "Password", "Assetid", "Data", "Time", "Slope", "RateRid", "RateRun", "Stride", "Bpm", "BpmR", "Speed", "Pace", "Di", "Pow", "Sum" }, null, null, null, null);
      messages[23] = new pbr::GeneratedClrTypeInfo(typeof(global::S2C.stop_miracast_message), global::S2C.stop_miracast_message.Parser, new[]{ "Password" }, null, null, null, null);
      messages[24] = new pbr::GeneratedClrTypeInfo(typeof(global::S2C.pc_enter_miracast_resp), global::S2C.pc_enter_miracast_resp.Parser, new[]{ "Result", "Msg" }, null, null, null, null);
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, messages));
    }
  }
}
