#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace S2C {

#region Messages
/// <summary>
/// Carries seven fields numbered 1 to 7: four int32 values, two strings and one bool. Every field
/// number is at most 15, so every tag fits in a single byte, which CalculateSize relies on.
/// </summary>
public sealed class send_thanks_message : pb::IMessage<send_thanks_message>
{
  /// <summary>
  /// The factory lambda gives each parse a fresh instance with all fields at their defaults, so
  /// values from one parsed message never carry into another.
  /// </summary>
  private static readonly pb::MessageParser<send_thanks_message> _parser = new pb::MessageParser<send_thanks_message>(() => new send_thanks_message());
  /// <summary>
  /// Stays null until an unrecognised tag is read or another message's unknown fields are merged
  /// in; every use either checks for null or goes through static UnknownFieldSet helpers that take
  /// the current value.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCode]
  public static pb::MessageParser<send_thanks_message> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::S2C.S2CReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public send_thanks_message() {
  }

  /// <summary>
  /// Copies each field from other; strings can be shared because they are immutable.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public send_thanks_message(send_thanks_message other) : this() {
    id_ = other.id_;
    name_ = other.name_;
    content_ = other.content_;
    type_ = other.type_;
    chat_ = other.chat_;
    toId_ = other.toId_;
    userId_ = other.userId_;
    // Clone gives the copy its own unknown-field set, so a later merge into one instance does not
    // change the other.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public send_thanks_message Clone() {
    // A full copy, because every field is a value type or an immutable string.
    return new send_thanks_message(this);
  }

  /// <summary>Field number for the "id" field.</summary>
  public const int IdFieldNumber = 1;
  /// <summary>
  /// Zero doubles as "not set": WriteTo leaves it out, so a reader cannot tell an Id of 0 from a
  /// missing one.
  /// </summary>
  private int id_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Id {
    get { return id_; }
    set {
      id_ = value;
    }
  }

  /// <summary>Field number for the "name" field.</summary>
  public const int NameFieldNumber = 2;
  /// <summary>
  /// Starts as "" rather than null, and the setter rejects null, so WriteTo, CalculateSize,
  /// GetHashCode and MergeFrom can read Name.Length without a null check.
  /// </summary>
  private string name_ = "";
  [global::System.Diagnostics.DebuggerNonUserCode]
  public string Name {
    get { return name_; }
    set {
      // Assigning null throws ArgumentNullException; to clear the field, assign "" instead.
      name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "content" field.</summary>
  public const int ContentFieldNumber = 3;
  private string content_ = "";
  [global::System.Diagnostics.DebuggerNonUserCode]
  public string Content {
    get { return content_; }
    set {
      content_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "type" field.</summary>
  public const int TypeFieldNumber = 4;
  private int type_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Type {
    get { return type_; }
    set {
      type_ = value;
    }
  }

  /// <summary>Field number for the "chat" field.</summary>
  public const int ChatFieldNumber = 5;
  /// <summary>
  /// False is the default and is never written, just as zero is for the int fields.
  /// </summary>
  private bool chat_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public bool Chat {
    get { return chat_; }
    set {
      chat_ = value;
    }
  }

  /// <summary>Field number for the "toId" field.</summary>
  public const int ToIdFieldNumber = 6;
  private int toId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int ToId {
    get { return toId_; }
    set {
      toId_ = value;
    }
  }

  /// <summary>Field number for the "userId" field.</summary>
  public const int UserIdFieldNumber = 7;
  private int userId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int UserId {
    get { return userId_; }
    set {
      userId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override bool Equals(object other) {
    // The as cast yields null for any other type, so the typed overload returns false for it.
    return Equals(other as send_thanks_message);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public bool Equals(send_thanks_message other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Fields are compared one by one in field-number order and the first difference returns false;
    // the string comparisons compare ordinal character values, not references.
    if (Id != other.Id) return false;
    if (Name != other.Name) return false;
    if (Content != other.Content) return false;
    if (Type != other.Type) return false;
    if (Chat != other.Chat) return false;
    if (ToId != other.ToId) return false;
    if (UserId != other.UserId) return false;
    // The static object.Equals treats two null sets as equal, so two messages with no unknown
    // fields compare equal on their known fields alone.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each non-default field. For example, Id = 3 with every
    // other field at its default gives 1 ^ 3 = 2, since Int32.GetHashCode returns the value
    // itself. Equal values in two int fields cancel: Id = 5 and Type = 5 leave the hash at 1.
    int hash = 1;
    if (Id != 0) hash ^= Id.GetHashCode();
    if (Name.Length != 0) hash ^= Name.GetHashCode();
    if (Content.Length != 0) hash ^= Content.GetHashCode();
    if (Type != 0) hash ^= Type.GetHashCode();
    if (Chat != false) hash ^= Chat.GetHashCode();
    if (ToId != 0) hash ^= ToId.GetHashCode();
    if (UserId != 0) hash ^= UserId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void WriteTo(pb::CodedOutputStream output) {
    // Each tag is (field number << 3) | wire type. Field 1 as a varint gives (1 << 3) | 0 = 8.
    if (Id != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Id);
    }
    if (Name.Length != 0) {
      // Tag 18 = (2 << 3) | 2 marks a length-delimited field, and WriteString emits the UTF-8 byte
      // length followed by the bytes.
      output.WriteRawTag(18);
      output.WriteString(Name);
    }
    if (Content.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(Content);
    }
    if (Type != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(Type);
    }
    if (Chat != false) {
      // Tag 40 = (5 << 3) | 0; the bool goes out as a single varint byte.
      output.WriteRawTag(40);
      output.WriteBool(Chat);
    }
    if (ToId != 0) {
      output.WriteRawTag(48);
      output.WriteInt32(ToId);
    }
    if (UserId != 0) {
      output.WriteRawTag(56);
      output.WriteInt32(UserId);
    }
    if (_unknownFields != null) {
      // Unknown fields always follow the known ones, so bytes that arrived interleaved come out
      // reordered.
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public int CalculateSize() {
    // Must return exactly the byte count WriteTo produces. Each field adds 1 for its tag plus its
    // value size: Id = 300 costs 1 + 2 = 3 bytes, and a negative Id such as -1 costs 1 + 10 = 11,
    // because negative int32 values are sign-extended to ten varint bytes.
    int size = 0;
    if (Id != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
    }
    if (Name.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
    }
    if (Content.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Content);
    }
    if (Type != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Type);
    }
    if (Chat != false) {
      // One tag byte plus one value byte, since a bool is always written as a one-byte varint.
      size += 1 + 1;
    }
    if (ToId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ToId);
    }
    if (UserId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(UserId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void MergeFrom(send_thanks_message other) {
    // A null source leaves this instance unchanged.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite. If this.Id is 4 and other.Id is 0, Id stays 4, so a merge
    // can never reset a field back to its default.
    if (other.Id != 0) {
      Id = other.Id;
    }
    if (other.Name.Length != 0) {
      Name = other.Name;
    }
    if (other.Content.Length != 0) {
      Content = other.Content;
    }
    if (other.Type != 0) {
      Type = other.Type;
    }
    if (other.Chat != false) {
      Chat = other.Chat;
    }
    if (other.ToId != 0) {
      ToId = other.ToId;
    }
    if (other.UserId != 0) {
      UserId = other.UserId;
    }
    // Combines the two unknown-field sets; the static helper also handles either side being null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop, so an empty input leaves
    // every field at its default.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Takes any tag not listed below, including a known field number sent with an unexpected
          // wire type. For example, tag 9 is field 1 as fixed64, so it is stored here instead of
          // in Id and written back out by WriteTo.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          // If a field number appears more than once, each read overwrites the last, so the final
          // occurrence wins.
          Id = input.ReadInt32();
          break;
        }
        case 18: {
          // Goes through the Name setter, so the decoded string is subject to the same non-null
          // check.
          Name = input.ReadString();
          break;
        }
        case 26: {
          Content = input.ReadString();
          break;
        }
        case 32: {
          Type = input.ReadInt32();
          break;
        }
        case 40: {
          Chat = input.ReadBool();
          break;
        }
        case 48: {
          ToId = input.ReadInt32();
          break;
        }
        case 56: {
          UserId = input.ReadInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Carries fifteen fields numbered 1 to 15: int32 values, one string and five doubles. The doubles
/// use the 8-byte fixed64 wire type, so their tags end in 1 instead of 0.
/// </summary>
public sealed class send_miracast_data_message : pb::IMessage<send_miracast_data_message>
{
  private static readonly pb::MessageParser<send_miracast_data_message> _parser = new pb::MessageParser<send_miracast_data_message>(() => new send_miracast_data_message());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCode]
  public static pb::MessageParser<send_miracast_data_message> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public static pbr::MessageDescriptor Descriptor {
    // Index 1 must stay in step with the descriptor's message order, just as 0 and 2 do for the
    // neighbouring types.
    get { return global::S2C.S2CReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public send_miracast_data_message() {
  }

  /// <summary>
  /// Copies every field, including the five doubles.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public send_miracast_data_message(send_miracast_data_message other) : this() {
    password_ = other.password_;
    assetid_ = other.assetid_;
    data_ = other.data_;
    time_ = other.time_;
    slope_ = other.slope_;
    rateRid_ = other.rateRid_;
    rateRun_ = other.rateRun_;
    stride_ = other.stride_;
    bpm_ = other.bpm_;
    bpmR_ = other.bpmR_;
    speed_ = other.speed_;
    pace_ = other.pace_;
    di_ = other.di_;
    pow_ = other.pow_;
    sum_ = other.sum_;
    // As in the other types, the unknown-field set is cloned so the copy owns its own set.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public send_miracast_data_message Clone() {
    return new send_miracast_data_message(this);
  }

  /// <summary>Field number for the "password" field.</summary>
  public const int PasswordFieldNumber = 1;
  private int password_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Password {
    get { return password_; }
    set {
      password_ = value;
    }
  }

  /// <summary>Field number for the "assetid" field.</summary>
  public const int AssetidFieldNumber = 2;
  private int assetid_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Assetid {
    get { return assetid_; }
    set {
      assetid_ = value;
    }
  }

  /// <summary>Field number for the "data" field.</summary>
  public const int DataFieldNumber = 3;
  /// <summary>
  /// Starts as "" and cannot be set to null, so the Data.Length checks elsewhere never see null.
  /// </summary>
  private string data_ = "";
  [global::System.Diagnostics.DebuggerNonUserCode]
  public string Data {
    get { return data_; }
    set {
      data_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "time" field.</summary>
  public const int TimeFieldNumber = 4;
  private int time_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Time {
    get { return time_; }
    set {
      time_ = value;
    }
  }

  /// <summary>Field number for the "slope" field.</summary>
  public const int SlopeFieldNumber = 5;
  /// <summary>
  /// Zero is the "not set" value for each double, and only 0.0 counts as default; NaN and
  /// infinities are written like any other value.
  /// </summary>
  private double slope_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public double Slope {
    get { return slope_; }
    set {
      slope_ = value;
    }
  }

  /// <summary>Field number for the "rateRid" field.</summary>
  public const int RateRidFieldNumber = 6;
  private int rateRid_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int RateRid {
    get { return rateRid_; }
    set {
      rateRid_ = value;
    }
  }

  /// <summary>Field number for the "rateRun" field.</summary>
  public const int RateRunFieldNumber = 7;
  private int rateRun_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int RateRun {
    get { return rateRun_; }
    set {
      rateRun_ = value;
    }
  }

  /// <summary>Field number for the "stride" field.</summary>
  public const int StrideFieldNumber = 8;
  private double stride_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public double Stride {
    get { return stride_; }
    set {
      stride_ = value;
    }
  }

  /// <summary>Field number for the "bpm" field.</summary>
  public const int BpmFieldNumber = 9;
  private int bpm_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Bpm {
    get { return bpm_; }
    set {
      bpm_ = value;
    }
  }

  /// <summary>Field number for the "bpm_r" field.</summary>
  public const int BpmRFieldNumber = 10;
  private double bpmR_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public double BpmR {
    get { return bpmR_; }
    set {
      bpmR_ = value;
    }
  }

  /// <summary>Field number for the "speed" field.</summary>
  public const int SpeedFieldNumber = 11;
  private double speed_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public double Speed {
    get { return speed_; }
    set {
      speed_ = value;
    }
  }

  /// <summary>Field number for the "pace" field.</summary>
  public const int PaceFieldNumber = 12;
  private int pace_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Pace {
    get { return pace_; }
    set {
      pace_ = value;
    }
  }

  /// <summary>Field number for the "di" field.</summary>
  public const int DiFieldNumber = 13;
  private double di_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public double Di {
    get { return di_; }
    set {
      di_ = value;
    }
  }

  /// <summary>Field number for the "pow" field.</summary>
  public const int PowFieldNumber = 14;
  private int pow_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Pow {
    get { return pow_; }
    set {
      pow_ = value;
    }
  }

  /// <summary>Field number for the "sum" field.</summary>
  public const int SumFieldNumber = 15;
  private int sum_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Sum {
    get { return sum_; }
    set {
      sum_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override bool Equals(object other) {
    return Equals(other as send_miracast_data_message);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public bool Equals(send_miracast_data_message other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Password != other.Password) return false;
    if (Assetid != other.Assetid) return false;
    if (Data != other.Data) return false;
    if (Time != other.Time) return false;
    // Compares the raw 64-bit patterns instead of using ==, so a NaN equals a NaN with the same
    // bits, while 0.0 and -0.0 count as different.
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Slope, other.Slope)) return false;
    if (RateRid != other.RateRid) return false;
    if (RateRun != other.RateRun) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Stride, other.Stride)) return false;
    if (Bpm != other.Bpm) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(BpmR, other.BpmR)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Speed, other.Speed)) return false;
    if (Pace != other.Pace) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Di, other.Di)) return false;
    if (Pow != other.Pow) return false;
    if (Sum != other.Sum) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override int GetHashCode() {
    int hash = 1;
    if (Password != 0) hash ^= Password.GetHashCode();
    if (Assetid != 0) hash ^= Assetid.GetHashCode();
    if (Data.Length != 0) hash ^= Data.GetHashCode();
    if (Time != 0) hash ^= Time.GetHashCode();
    // -0.0 compares equal to 0D here, so it adds nothing to the hash, just like 0.0.
    if (Slope != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Slope);
    if (RateRid != 0) hash ^= RateRid.GetHashCode();
    if (RateRun != 0) hash ^= RateRun.GetHashCode();
    if (Stride != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Stride);
    if (Bpm != 0) hash ^= Bpm.GetHashCode();
    if (BpmR != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(BpmR);
    if (Speed != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Speed);
    if (Pace != 0) hash ^= Pace.GetHashCode();
    if (Di != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Di);
    if (Pow != 0) hash ^= Pow.GetHashCode();
    if (Sum != 0) hash ^= Sum.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void WriteTo(pb::CodedOutputStream output) {
    if (Password != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Password);
    }
    if (Assetid != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(Assetid);
    }
    if (Data.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(Data);
    }
    if (Time != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(Time);
    }
    if (Slope != 0D) {
      // Tag 41 = (5 << 3) | 1; WriteDouble emits 8 little-endian bytes. Because -0.0 compares
      // equal to 0D, it is not written and reads back as 0.0.
      output.WriteRawTag(41);
      output.WriteDouble(Slope);
    }
    if (RateRid != 0) {
      output.WriteRawTag(48);
      output.WriteInt32(RateRid);
    }
    if (RateRun != 0) {
      output.WriteRawTag(56);
      output.WriteInt32(RateRun);
    }
    if (Stride != 0D) {
      // Tag 65 = (8 << 3) | 1, the fixed64 tag for field 8.
      output.WriteRawTag(65);
      output.WriteDouble(Stride);
    }
    if (Bpm != 0) {
      output.WriteRawTag(72);
      output.WriteInt32(Bpm);
    }
    if (BpmR != 0D) {
      // Tag 81 = (10 << 3) | 1; Speed below uses 89 = (11 << 3) | 1, and Di uses 105 = (13 << 3) |
      // 1.
      output.WriteRawTag(81);
      output.WriteDouble(BpmR);
    }
    if (Speed != 0D) {
      output.WriteRawTag(89);
      output.WriteDouble(Speed);
    }
    if (Pace != 0) {
      output.WriteRawTag(96);
      output.WriteInt32(Pace);
    }
    if (Di != 0D) {
      output.WriteRawTag(105);
      output.WriteDouble(Di);
    }
    if (Pow != 0) {
      output.WriteRawTag(112);
      output.WriteInt32(Pow);
    }
    if (Sum != 0) {
      // Tag 120 = (15 << 3) | 0 is the largest tag that fits in one byte; a field numbered 16 or
      // above would need a two-byte tag, and its size term here would start at 2.
      output.WriteRawTag(120);
      output.WriteInt32(Sum);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public int CalculateSize() {
    // Same rule as WriteTo field by field. Each non-zero double always costs 1 + 8 = 9 bytes
    // whatever its value, while the int fields vary with magnitude and sign.
    int size = 0;
    if (Password != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Password);
    }
    if (Assetid != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Assetid);
    }
    if (Data.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Data);
    }
    if (Time != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Time);
    }
    if (Slope != 0D) {
      // A one-byte tag plus a fixed 8-byte payload, with no varint involved.
      size += 1 + 8;
    }
    if (RateRid != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(RateRid);
    }
    if (RateRun != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(RateRun);
    }
    if (Stride != 0D) {
      size += 1 + 8;
    }
    if (Bpm != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Bpm);
    }
    if (BpmR != 0D) {
      size += 1 + 8;
    }
    if (Speed != 0D) {
      size += 1 + 8;
    }
    if (Pace != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Pace);
    }
    if (Di != 0D) {
      size += 1 + 8;
    }
    if (Pow != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Pow);
    }
    if (Sum != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Sum);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void MergeFrom(send_miracast_data_message other) {
    if (other == null) {
      return;
    }
    if (other.Password != 0) {
      Password = other.Password;
    }
    if (other.Assetid != 0) {
      Assetid = other.Assetid;
    }
    if (other.Data.Length != 0) {
      Data = other.Data;
    }
    if (other.Time != 0) {
      Time = other.Time;
    }
    // A -0.0 in other also compares equal to 0D, so it is not copied.
    if (other.Slope != 0D) {
      Slope = other.Slope;
    }
    if (other.RateRid != 0) {
      RateRid = other.RateRid;
    }
    if (other.RateRun != 0) {
      RateRun = other.RateRun;
    }
    if (other.Stride != 0D) {
      Stride = other.Stride;
    }
    if (other.Bpm != 0) {
      Bpm = other.Bpm;
    }
    if (other.BpmR != 0D) {
      BpmR = other.BpmR;
    }
    if (other.Speed != 0D) {
      Speed = other.Speed;
    }
    if (other.Pace != 0) {
      Pace = other.Pace;
    }
    if (other.Di != 0D) {
      Di = other.Di;
    }
    if (other.Pow != 0) {
      Pow = other.Pow;
    }
    if (other.Sum != 0) {
      Sum = other.Sum;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Reads until ReadTag returns 0, with the last occurrence of each field winning.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any tag without a case is kept, so fields this type does not declare survive a
          // read-then-write pass.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          Password = input.ReadInt32();
          break;
        }
        case 16: {
          Assetid = input.ReadInt32();
          break;
        }
        case 26: {
          Data = input.ReadString();
          break;
        }
        case 32: {
          Time = input.ReadInt32();
          break;
        }
        case 41: {
          // Case 41 only matches field 5 sent as fixed64; field 5 as a varint (tag 40) falls
          // through to the default branch.
          Slope = input.ReadDouble();
          break;
        }
        case 48: {
          RateRid = input.ReadInt32();
          break;
        }
        case 56: {
          RateRun = input.ReadInt32();
          break;
        }
        case 65: {
          Stride = input.ReadDouble();
          break;
        }
        case 72: {
          Bpm = input.ReadInt32();
          break;
        }
        case 81: {
          BpmR = input.ReadDouble();
          break;
        }
        case 89: {
          Speed = input.ReadDouble();
          break;
        }
        case 96: {
          Pace = input.ReadInt32();
          break;
        }
        case 105: {
          Di = input.ReadDouble();
          break;
        }
        case 112: {
          Pow = input.ReadInt32();
          break;
        }
        case 120: {
          Sum = input.ReadInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Carries a single int32 field, Password, at field number 1, and otherwise behaves like the two
/// types above.
/// </summary>
public sealed class stop_miracast_message : pb::IMessage<stop_miracast_message>
{
  private static readonly pb::MessageParser<stop_miracast_message> _parser = new pb::MessageParser<stop_miracast_message>(() => new stop_miracast_message());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCode]
  public static pb::MessageParser<stop_miracast_message> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::S2C.S2CReflection.Descriptor.MessageTypes[2]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public stop_miracast_message() {
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public stop_miracast_message(stop_miracast_message other) : this() {
    // Copies the one field and clones the unknown-field set, so the copy shares no mutable state
    // with other.
    password_ = other.password_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public stop_miracast_message Clone() {
    return new stop_miracast_message(this);
  }

  /// <summary>Field number for the "password" field.</summary>
  public const int PasswordFieldNumber = 1;
  private int password_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Password {
    get { return password_; }
    set {
      password_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override bool Equals(object other) {
    return Equals(other as stop_miracast_message);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public bool Equals(stop_miracast_message other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Password != other.Password) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override int GetHashCode() {
    int hash = 1;
    // With Password = 7 the hash is 1 ^ 7 = 6; with Password = 1 it is 1 ^ 1 = 0, the same value
    // as an instance whose only content is an unknown-field set that hashes to 1.
    if (Password != 0) hash ^= Password.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void WriteTo(pb::CodedOutputStream output) {
    if (Password != 0) {
      // Tag 8 = (1 << 3) | 0; nothing is written when Password is 0, so an instance with no
      // unknown fields serializes to zero bytes.
      output.WriteRawTag(8);
      output.WriteInt32(Password);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public int CalculateSize() {
    int size = 0;
    if (Password != 0) {
      // Password = 127 costs 1 + 1 = 2 bytes and Password = 128 costs 1 + 2 = 3, because each
      // varint byte carries 7 bits.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Password);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void MergeFrom(stop_miracast_message other) {
    if (other == null) {
      return;
    }
    if (other.Password != 0) {
      // A zero Password in other never replaces a non-zero value here.
      Password = other.Password;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Every tag except 8 lands here, including field 1 sent with any other wire type.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          // A repeated field 1 overwrites the earlier value, so the last one read is kept.
          Password = input.ReadInt32();
          break;
        }
      }
    }
  }

}

#endregion Messages

}

#endregion Designer generated code
