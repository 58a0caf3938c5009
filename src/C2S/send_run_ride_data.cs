/*
 * Holds a protobuf message of sixteen int32 fields, numbered 1 to 16, and encodes and decodes it
 * with Google.Protobuf. Values come in through the property setters or through MergeFrom, which
 * reads a CodedInputStream tag by tag. They go out through WriteTo, which writes only the fields
 * that are not zero, in field-number order. CalculateSize matches WriteTo byte for byte, so a
 * buffer can be sized before writing. Tags the switch does not recognise are kept in
 * _unknownFields and written back after the known fields, so decoding and then re-encoding keeps
 * them. Clone, Equals and GetHashCode all cover the same sixteen fields plus that unknown set.
 */
namespace C2S
{
    /// <summary>
    /// Implements IMessage for wire encoding and decoding, IEquatable for value comparison, and
    /// IDeepCloneable through Clone.
    /// </summary>
    public sealed class send_run_ride_data : Google.Protobuf.IMessage<send_run_ride_data>, Google.Protobuf.IMessage, System.IEquatable<send_run_ride_data>, Google.Protobuf.IDeepCloneable<send_run_ride_data>
    {
        /// <summary>
        /// Stays null until MergeFrom meets a tag it does not handle or merges from a message that
        /// carries one. WriteTo, CalculateSize and GetHashCode check for null before using it, and
        /// the other members pass it to static UnknownFieldSet helpers.
        /// </summary>
        private Google.Protobuf.UnknownFieldSet _unknownFields;
        /// <summary>
        /// Each FieldNumber constant gives the number used in the wire tag. For a varint field the
        /// tag is the number shifted left three bits with wire type 0, so field 1 becomes tag 8 and
        /// field 2 becomes tag 16, as the cases in MergeFrom show.
        /// </summary>
        public const int TypeFieldNumber = 1;
        /// <summary>
        /// Every backing field starts at 0. Proto3 treats 0 as unset: a field holding 0 is never
        /// written, so a field set to 0 and a field never set look the same on the wire.
        /// </summary>
        private int type_;
        public const int IdFieldNumber = 2;
        private int id_;
        public const int DiFieldNumber = 3;
        private int di_;
        public const int FtwFieldNumber = 4;
        private int ftw_;
        public const int TiFieldNumber = 5;
        private int ti_;
        public const int SpFieldNumber = 6;
        private int sp_;
        public const int AudioFieldNumber = 7;
        private int audio_;
        public const int IsSwingFieldNumber = 8;
        private int isSwing_;
        public const int PowFieldNumber = 9;
        private int pow_;
        public const int RpmFieldNumber = 10;
        private int rpm_;
        public const int BpmFieldNumber = 11;
        private int bpm_;
        public const int StrideFieldNumber = 12;
        private int stride_;
        public const int RhythmFieldNumber = 13;
        private int rhythm_;
        public const int HrRsFieldNumber = 14;
        private int hrRs_;
        public const int SweatFieldNumber = 15;
        private int sweat_;
        /// <summary>
        /// Field 16 is the first field whose tag, 16 shifted left three bits = 128, does not fit in
        /// one varint byte. WriteTo and CalculateSize therefore handle it differently from the
        /// other fields.
        /// </summary>
        public const int IsBroadcasterFieldNumber = 16;
        private int isBroadcaster_;
        /// <summary>
        /// Returns the shared static parser declared at the end of the class. Decoding through it
        /// builds a new instance and fills it from the input.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<send_run_ride_data> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            // Index 0 is this message's position among the message types in the C2S reflection
            // descriptor. Reordering the messages in the schema changes this index.
            get { return global::C2S.C2SReflection.Descriptor.MessageTypes[0]; }
        }
        global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            get { return Descriptor; }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public send_run_ride_data()
        {
        }
        /// <summary>
        /// Makes a field-by-field copy for Clone. The int fields are copied by value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public send_run_ride_data(send_run_ride_data other) : this()
        {
            type_ = other.type_;
            id_ = other.id_;
            di_ = other.di_;
            ftw_ = other.ftw_;
            ti_ = other.ti_;
            sp_ = other.sp_;
            audio_ = other.audio_;
            isSwing_ = other.isSwing_;
            pow_ = other.pow_;
            rpm_ = other.rpm_;
            bpm_ = other.bpm_;
            stride_ = other.stride_;
            rhythm_ = other.rhythm_;
            hrRs_ = other.hrRs_;
            sweat_ = other.sweat_;
            isBroadcaster_ = other.isBroadcaster_;
            // The unknown set goes through UnknownFieldSet.Clone instead of being assigned, so the
            // copy and the original do not share one set.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public send_run_ride_data Clone()
        {
            return new send_run_ride_data(this);
        }
        /// <summary>
        /// Every setter only assigns the value, with no range check, so any int is accepted,
        /// including negatives. A negative value is still written, because only 0 is skipped.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Type
        {
            get { return type_; }
            set
            {
                type_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Id
        {
            get { return id_; }
            set
            {
                id_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Di
        {
            get { return di_; }
            set
            {
                di_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Ftw
        {
            get { return ftw_; }
            set
            {
                ftw_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Ti
        {
            get { return ti_; }
            set
            {
                ti_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Sp
        {
            get { return sp_; }
            set
            {
                sp_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Audio
        {
            get { return audio_; }
            set
            {
                audio_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int IsSwing
        {
            get { return isSwing_; }
            set
            {
                isSwing_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Pow
        {
            get { return pow_; }
            set
            {
                pow_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Rpm
        {
            get { return rpm_; }
            set
            {
                rpm_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Bpm
        {
            get { return bpm_; }
            set
            {
                bpm_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Stride
        {
            get { return stride_; }
            set
            {
                stride_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Rhythm
        {
            get { return rhythm_; }
            set
            {
                rhythm_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int HrRs
        {
            get { return hrRs_; }
            set
            {
                hrRs_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Sweat
        {
            get { return sweat_; }
            set
            {
                sweat_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int IsBroadcaster
        {
            get { return isBroadcaster_; }
            set
            {
                isBroadcaster_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other)
        {
            return Equals(other as send_run_ride_data);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(send_run_ride_data other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            // Comparing an instance with itself returns true at once, without checking the fields.
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Compares fields in field-number order and stops at the first difference, so two
            // messages with different Type values never reach the later checks.
            if (Type != other.Type) return false;
            if (Id != other.Id) return false;
            if (Di != other.Di) return false;
            if (Ftw != other.Ftw) return false;
            if (Ti != other.Ti) return false;
            if (Sp != other.Sp) return false;
            if (Audio != other.Audio) return false;
            if (IsSwing != other.IsSwing) return false;
            if (Pow != other.Pow) return false;
            if (Rpm != other.Rpm) return false;
            if (Bpm != other.Bpm) return false;
            if (Stride != other.Stride) return false;
            if (Rhythm != other.Rhythm) return false;
            if (HrRs != other.HrRs) return false;
            if (Sweat != other.Sweat) return false;
            if (IsBroadcaster != other.IsBroadcaster) return false;
            // The static object.Equals returns true when both sets are null and false when only
            // one is. Otherwise it defers to the set's own Equals.
            return Equals(_unknownFields, other._unknownFields);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in each non-zero field's hash. Because int hashes equal the
            // value, equal values cancel: Type = 5 with Id = 5 gives 1 ^ 5 ^ 5 = 1, the same as an
            // empty message. Equal messages still always hash alike.
            int hash = 1;
            if (Type != 0) hash ^= Type.GetHashCode();
            if (Id != 0) hash ^= Id.GetHashCode();
            if (Di != 0) hash ^= Di.GetHashCode();
            if (Ftw != 0) hash ^= Ftw.GetHashCode();
            if (Ti != 0) hash ^= Ti.GetHashCode();
            if (Sp != 0) hash ^= Sp.GetHashCode();
            if (Audio != 0) hash ^= Audio.GetHashCode();
            if (IsSwing != 0) hash ^= IsSwing.GetHashCode();
            if (Pow != 0) hash ^= Pow.GetHashCode();
            if (Rpm != 0) hash ^= Rpm.GetHashCode();
            if (Bpm != 0) hash ^= Bpm.GetHashCode();
            if (Stride != 0) hash ^= Stride.GetHashCode();
            if (Rhythm != 0) hash ^= Rhythm.GetHashCode();
            if (HrRs != 0) hash ^= HrRs.GetHashCode();
            if (Sweat != 0) hash ^= Sweat.GetHashCode();
            if (IsBroadcaster != 0) hash ^= IsBroadcaster.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string ToString()
        {
            // Gives the JSON diagnostic text of the message. Fields left at 0 are typically left
            // out of that text.
            return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
        {
            if (Type != 0)
            {
                // Tag 8 is field 1 (1 shifted left three bits = 8) with varint wire type 0. Each
                // later field adds 8 to the tag.
                output.WriteRawTag(8);
                output.WriteInt32(Type);
            }
            if (Id != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(Id);
            }
            if (Di != 0)
            {
                output.WriteRawTag(24);
                output.WriteInt32(Di);
            }
            if (Ftw != 0)
            {
                output.WriteRawTag(32);
                output.WriteInt32(Ftw);
            }
            if (Ti != 0)
            {
                output.WriteRawTag(40);
                output.WriteInt32(Ti);
            }
            if (Sp != 0)
            {
                output.WriteRawTag(48);
                output.WriteInt32(Sp);
            }
            if (Audio != 0)
            {
                output.WriteRawTag(56);
                output.WriteInt32(Audio);
            }
            if (IsSwing != 0)
            {
                output.WriteRawTag(64);
                output.WriteInt32(IsSwing);
            }
            if (Pow != 0)
            {
                output.WriteRawTag(72);
                output.WriteInt32(Pow);
            }
            if (Rpm != 0)
            {
                output.WriteRawTag(80);
                output.WriteInt32(Rpm);
            }
            if (Bpm != 0)
            {
                output.WriteRawTag(88);
                output.WriteInt32(Bpm);
            }
            if (Stride != 0)
            {
                output.WriteRawTag(96);
                output.WriteInt32(Stride);
            }
            if (Rhythm != 0)
            {
                output.WriteRawTag(104);
                output.WriteInt32(Rhythm);
            }
            if (HrRs != 0)
            {
                output.WriteRawTag(112);
                output.WriteInt32(HrRs);
            }
            if (Sweat != 0)
            {
                output.WriteRawTag(120);
                output.WriteInt32(Sweat);
            }
            if (IsBroadcaster != 0)
            {
                // Tag 128 needs two varint bytes. The first holds the low seven bits, 0, with the
                // continuation bit set, giving 128. The second holds 128 shifted right seven bits,
                // giving 1.
                output.WriteRawTag(128, 1);
                output.WriteInt32(IsBroadcaster);
            }
            // Unknown fields are written after all known fields, in the order they were collected.
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(output);
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (Type != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Type);
            }
            if (Id != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Id);
            }
            if (Di != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Di);
            }
            if (Ftw != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Ftw);
            }
            if (Ti != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Ti);
            }
            if (Sp != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Sp);
            }
            if (Audio != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Audio);
            }
            if (IsSwing != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(IsSwing);
            }
            if (Pow != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Pow);
            }
            if (Rpm != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Rpm);
            }
            if (Bpm != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Bpm);
            }
            if (Stride != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Stride);
            }
            if (Rhythm != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Rhythm);
            }
            if (HrRs != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(HrRs);
            }
            if (Sweat != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Sweat);
            }
            if (IsBroadcaster != 0)
            {
                // Adds 2 here because the tag for field 16 is the two-byte 128, 1 sequence written
                // in WriteTo.
                size += 2 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(IsBroadcaster);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(send_run_ride_data other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Type != 0)
            {
                Type = other.Type;
            }
            if (other.Id != 0)
            {
                Id = other.Id;
            }
            if (other.Di != 0)
            {
                Di = other.Di;
            }
            if (other.Ftw != 0)
            {
                Ftw = other.Ftw;
            }
            if (other.Ti != 0)
            {
                Ti = other.Ti;
            }
            if (other.Sp != 0)
            {
                Sp = other.Sp;
            }
            if (other.Audio != 0)
            {
                Audio = other.Audio;
            }
            if (other.IsSwing != 0)
            {
                IsSwing = other.IsSwing;
            }
            if (other.Pow != 0)
            {
                Pow = other.Pow;
            }
            if (other.Rpm != 0)
            {
                Rpm = other.Rpm;
            }
            if (other.Bpm != 0)
            {
                Bpm = other.Bpm;
            }
            if (other.Stride != 0)
            {
                Stride = other.Stride;
            }
            if (other.Rhythm != 0)
            {
                Rhythm = other.Rhythm;
            }
            if (other.HrRs != 0)
            {
                HrRs = other.HrRs;
            }
            if (other.Sweat != 0)
            {
                Sweat = other.Sweat;
            }
            if (other.IsBroadcaster != 0)
            {
                IsBroadcaster = other.IsBroadcaster;
            }
            // Combines the unknown fields of both messages instead of replacing this message's
            // set.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Catches every tag without a case. This includes a known field number sent
                    // with another wire type: tag 10, field 1 length-delimited, lands here instead
                    // of in case 8. UnknownFieldSet.MergeFieldFrom reads that field's payload, so
                    // the loop stays aligned on the next tag.
                    default:
                        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                    case 8:
                        {
                            Type = input.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            Id = input.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            Di = input.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            Ftw = input.ReadInt32();
                            break;
                        }
                    case 40:
                        {
                            Ti = input.ReadInt32();
                            break;
                        }
                    case 48:
                        {
                            Sp = input.ReadInt32();
                            break;
                        }
                    case 56:
                        {
                            Audio = input.ReadInt32();
                            break;
                        }
                    case 64:
                        {
                            IsSwing = input.ReadInt32();
                            break;
                        }
                    case 72:
                        {
                            Pow = input.ReadInt32();
                            break;
                        }
                    case 80:
                        {
                            Rpm = input.ReadInt32();
                            break;
                        }
                    case 88:
                        {
                            Bpm = input.ReadInt32();
                            break;
                        }
                    case 96:
                        {
                            Stride = input.ReadInt32();
                            break;
                        }
                    case 104:
                        {
                            Rhythm = input.ReadInt32();
                            break;
                        }
                    case 112:
                        {
                            HrRs = input.ReadInt32();
                            break;
                        }
                    case 120:
                        {
                            Sweat = input.ReadInt32();
                            break;
                        }
                    // ReadTag returns the decoded varint, so the two bytes 128, 1 written by
                    // WriteTo arrive here as the single value 128.
                    case 128:
                        {
                            IsBroadcaster = input.ReadInt32();
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// The factory gives the parser a fresh, all-zero instance for each message it decodes, so
        /// no state leaks from one parse to the next.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<send_run_ride_data> _parser = new Google.Protobuf.MessageParser<send_run_ride_data>(() => new send_run_ride_data());
    }
}
