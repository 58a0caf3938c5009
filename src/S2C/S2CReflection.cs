// The descriptor of S2C.proto, as protoc (Google.Protobuf.Tools) writes it for that file.
using pbr = global::Google.Protobuf.Reflection;
namespace S2C {

  /// <summary>Holder for reflection information generated from S2C.proto</summary>
  public static class S2CReflection {

    /// <summary>File descriptor for S2C.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The descriptor is built once in the static constructor, so every read returns that same
      // instance.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before the class is first used, so Descriptor is already set when any caller
    /// reads it, for example when one of the four message classes asks for its own descriptor.
    /// </summary>
    static S2CReflection() {
      // The base64 text holds the proto file's serialized descriptor and is kept as data; the four
      // messages it describes must stay in step with the type infos listed below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CglTMkMucHJvdG8SA1MyQyJ6ChNzZW5kX3RoYW5rc19tZXNzYWdlEgoKAmlk",
            "GAEgASgFEgwKBG5hbWUYAiABKAkSDwoHY29udGVudBgDIAEoCRIMCgR0eXBl",
            "GAQgASgFEgwKBGNoYXQYBSABKAgSDAoEdG9JZBgGIAEoBRIOCgZ1c2VySWQY",
            "ByABKAUi+wEKGnNlbmRfbWlyYWNhc3RfZGF0YV9tZXNzYWdlEhAKCHBhc3N3",
            "b3JkGAEgASgFEg8KB2Fzc2V0aWQYAiABKAUSDAoEZGF0YRgDIAEoCRIMCgR0",
            "aW1lGAQgASgFEg0KBXNsb3BlGAUgASgBEg8KB3JhdGVSaWQYBiABKAUSDwoH",
            "cmF0ZVJ1bhgHIAEoBRIOCgZzdHJpZGUYCCABKAESCwoDYnBtGAkgASgFEg0K",
            "BWJwbV9yGAogASgBEg0KBXNwZWVkGAsgASgBEgwKBHBhY2UYDCABKAUSCgoC",
            "ZGkYDSABKAESCwoDcG93GA4gASgFEgsKA3N1bRgPIAEoBSIpChVzdG9wX21p",
            "cmFjYXN0X21lc3NhZ2USEAoIcGFzc3dvcmQYASABKAUiNQoWcGNfZW50ZXJf",
            "bWlyYWNhc3RfcmVzcBIOCgZyZXN1bHQYASABKAUSCwoDbXNnGAIgASgJQgaq",
            "AgNTMkNiBnByb3RvMw=="));
      // Each type info is matched to a message of the descriptor by position, so their order has
      // to follow the file: send_thanks_message (seven properties), send_miracast_data_message
      // (fifteen), stop_miracast_message (one) and pc_enter_miracast_resp (two). Each list names
      // the C# properties in the order of that message's fields, and each class's Parser is what
      // reads incoming bytes of that type.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::S2C.send_thanks_message), global::S2C.send_thanks_message.Parser, new[]{ "Id", "Name", "Content", "Type", "Chat", "ToId", "UserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::S2C.send_miracast_data_message), global::S2C.send_miracast_data_message.Parser, new[]{ "Password", "Assetid", "Data", "Time", "Slope", "RateRid", "RateRun", "Stride", "Bpm", "BpmR", "Speed", "Pace", "Di", "Pow", "Sum" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::S2C.stop_miracast_message), global::S2C.stop_miracast_message.Parser, new[]{ "Password" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::S2C.pc_enter_miracast_resp), global::S2C.pc_enter_miracast_resp.Parser, new[]{ "Result", "Msg" }, null, null, null, null)
          }));
    }
  }
}
