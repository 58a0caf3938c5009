// The descriptor of C2S.proto, as protoc (Google.Protobuf.Tools) writes it for that file. The
// placeholder messages have no C# class, so their type infos are null.
using pbr = global::Google.Protobuf.Reflection;
namespace C2S {

  /// <summary>Holder for reflection information generated from C2S.proto</summary>
  public static class C2SReflection {

    /// <summary>File descriptor for C2S.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static C2SReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CglDMlMucHJvdG8SA0MyUyITChF1bmtub3duX21lc3NhZ2VfMCITChF1bmtu",
            "b3duX21lc3NhZ2VfMSITChF1bmtub3duX21lc3NhZ2VfMiITChF1bmtub3du",
            "X21lc3NhZ2VfMyITChF1bmtub3duX21lc3NhZ2VfNCITChF1bmtub3duX21l",
            "c3NhZ2VfNSITChF1bmtub3duX21lc3NhZ2VfNiITChF1bmtub3duX21lc3Nh",
            "Z2VfNyITChF1bmtub3duX21lc3NhZ2VfOCITChF1bmtub3duX21lc3NhZ2Vf",
            "OSIUChJ1bmtub3duX21lc3NhZ2VfMTAiFAoSdW5rbm93bl9tZXNzYWdlXzEx",
            "IhQKEnVua25vd25fbWVzc2FnZV8xMiL6AQoSc2VuZF9ydW5fcmlkZV9kYXRh",
            "EgwKBHR5cGUYASABKAUSCgoCaWQYAiABKAUSCgoCZGkYAyABKAUSCwoDZnR3",
            "GAQgASgFEgoKAnRpGAUgASgFEgoKAnNwGAYgASgFEg0KBWF1ZGlvGAcgASgF",
            "Eg8KB2lzU3dpbmcYCCABKAUSCwoDcG93GAkgASgFEgsKA3JwbRgKIAEoBRIL",
            "CgNicG0YCyABKAUSDgoGc3RyaWRlGAwgASgFEg4KBnJoeXRobRgNIAEoBRIM",
            "CgRoclJzGA4gASgFEg0KBXN3ZWF0GA8gASgFEhUKDWlzQnJvYWRjYXN0ZXIY",
            "ECABKAVCBqoCA0MyU2IGcHJvdG8z"));
      pbr::GeneratedClrTypeInfo[] messages = new pbr::GeneratedClrTypeInfo[14];
      messages[13] = new pbr::GeneratedClrTypeInfo(typeof(global::C2S.send_run_ride_data), global::C2S.send_run_ride_data.Parser, new[]{ "Type", "Id", "Di", "Ftw", "Ti", "Sp", "Audio", "IsSwing", "Pow", "Rpm", "Bpm", "Stride", "Rhythm", "HrRs", "Sweat", "IsBroadcaster" }, null, null, null, null);
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, messages));
    }
  }
}
