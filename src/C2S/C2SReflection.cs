// The descriptor of C2S.proto, as protoc (Google.Protobuf.Tools) writes it for that file.
using pbr = global::Google.Protobuf.Reflection;
namespace C2S {

  /// <summary>Holder for reflection information generated from C2S.proto</summary>
  public static class C2SReflection {

    /// <summary>File descriptor for C2S.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The descriptor is built once in the static constructor, so every read returns that same
      // instance.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before the class is first used, so Descriptor is already set when any caller
    /// reads it.
    /// </summary>
    static C2SReflection() {
      // The base64 text holds the proto file's serialized descriptor and is kept as data, in step
      // with the message class listed below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CglDMlMucHJvdG8SA0MyUyL6AQoSc2VuZF9ydW5fcmlkZV9kYXRhEgwKBHR5",
            "cGUYASABKAUSCgoCaWQYAiABKAUSCgoCZGkYAyABKAUSCwoDZnR3GAQgASgF",
            "EgoKAnRpGAUgASgFEgoKAnNwGAYgASgFEg0KBWF1ZGlvGAcgASgFEg8KB2lz",
            "U3dpbmcYCCABKAUSCwoDcG93GAkgASgFEgsKA3JwbRgKIAEoBRILCgNicG0Y",
            "CyABKAUSDgoGc3RyaWRlGAwgASgFEg4KBnJoeXRobRgNIAEoBRIMCgRoclJz",
            "GA4gASgFEg0KBXN3ZWF0GA8gASgFEhUKDWlzQnJvYWRjYXN0ZXIYECABKAVC",
            "BqoCA0MyU2IGcHJvdG8z"));
      // No dependency descriptors are passed; the single type info ties send_run_ride_data to its
      // class and Parser, and names its sixteen C# properties in field order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::C2S.send_run_ride_data), global::C2S.send_run_ride_data.Parser, new[]{ "Type", "Id", "Di", "Ftw", "Ti", "Sp", "Audio", "IsSwing", "Pow", "Rpm", "Bpm", "Stride", "Rhythm", "HrRs", "Sweat", "IsBroadcaster" }, null, null, null, null)
          }));
    }
  }
}
