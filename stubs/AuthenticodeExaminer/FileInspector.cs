// Stand-in for the outside library `AuthenticodeExaminer` (no registry serves it). Only the members
// the drawing program (007) calls: FileInspector.Validate (Windows' WinVerifyTrust on the file),
// FileInspector.GetSignatures (the PKCS#7 blobs of the PE certificate table) and the timestamps of
// each signature (Authenticode counter-signatures and RFC 3161 time-stamp tokens).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;

namespace AuthenticodeExaminer
{
    public enum SignatureCheckResult
    {
        Valid,
        NoSignature,
        BadDigest,
        UntrustedRoot,
        UnknownFailure
    }

    public sealed class TimestampSignature
    {
        internal TimestampSignature(DateTimeOffset? timestampDateTime)
        {
            TimestampDateTime = timestampDateTime;
        }

        /// <summary>When the time-stamp authority vouched for the signature, if the token says.</summary>
        public DateTimeOffset? TimestampDateTime { get; }
    }

    public sealed class AuthenticodeSignature
    {
        internal AuthenticodeSignature(IReadOnlyList<TimestampSignature> timestampSignatures)
        {
            TimestampSignatures = timestampSignatures;
        }

        public IReadOnlyList<TimestampSignature> TimestampSignatures { get; }
    }

    public sealed class FileInspector
    {
        private readonly string filePath;

        public FileInspector(string filePath)
        {
            this.filePath = filePath;
        }

        /// <summary>
        /// Asks Windows whether the file's embedded Authenticode signature is valid and trusted.
        /// Revocation is not checked.
        /// </summary>
        public SignatureCheckResult Validate()
        {
            IntPtr fileInfoPtr = IntPtr.Zero;
            IntPtr filePathPtr = Marshal.StringToCoTaskMemUni(filePath);
            try
            {
                WINTRUST_FILE_INFO fileInfo = new WINTRUST_FILE_INFO
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)),
                    pcwszFilePath = filePathPtr,
                };
                fileInfoPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
                Marshal.StructureToPtr(fileInfo, fileInfoPtr, false);
                WINTRUST_DATA data = new WINTRUST_DATA
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)),
                    dwUIChoice = 2,            // WTD_UI_NONE
                    fdwRevocationChecks = 0,   // WTD_REVOKE_NONE
                    dwUnionChoice = 1,         // WTD_CHOICE_FILE
                    pFile = fileInfoPtr,
                    dwStateAction = 0,
                };
                Guid action = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE"); // WINTRUST_ACTION_GENERIC_VERIFY_V2
                uint result = WinVerifyTrust(new IntPtr(-1), ref action, ref data);
                switch (result)
                {
                    case 0: return SignatureCheckResult.Valid;
                    case 0x800B0100: return SignatureCheckResult.NoSignature;   // TRUST_E_NOSIGNATURE
                    case 0x80096010: return SignatureCheckResult.BadDigest;     // TRUST_E_BAD_DIGEST
                    case 0x800B0109: return SignatureCheckResult.UntrustedRoot; // CERT_E_UNTRUSTEDROOT
                    default: return SignatureCheckResult.UnknownFailure;
                }
            }
            finally
            {
                if (fileInfoPtr != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(fileInfoPtr);
                Marshal.FreeCoTaskMem(filePathPtr);
            }
        }

        /// <summary>
        /// The signatures embedded in the PE file's certificate table; none for a file that is not
        /// a PE file or is unsigned.
        /// </summary>
        public IEnumerable<AuthenticodeSignature> GetSignatures()
        {
            List<AuthenticodeSignature> signatures = new List<AuthenticodeSignature>();
            foreach (byte[] pkcs7 in ReadCertificateTable(File.ReadAllBytes(filePath)))
            {
                SignedCms cms = new SignedCms();
                try
                {
                    cms.Decode(pkcs7);
                }
                catch (CryptographicException)
                {
                    continue;
                }
                foreach (SignerInfo signer in cms.SignerInfos)
                    signatures.Add(new AuthenticodeSignature(ReadTimestamps(signer)));
            }
            return signatures;
        }

        private static List<TimestampSignature> ReadTimestamps(SignerInfo signer)
        {
            List<TimestampSignature> timestamps = new List<TimestampSignature>();
            // Authenticode (legacy) time stamps: a counter-signature with a signing time.
            foreach (SignerInfo counterSigner in signer.CounterSignerInfos)
                timestamps.Add(new TimestampSignature(SigningTime(counterSigner)));
            // RFC 3161 time stamps: a time-stamp token in an unsigned attribute; its TSTInfo carries
            // the time.
            foreach (CryptographicAttributeObject attribute in signer.UnsignedAttributes)
            {
                if (attribute.Oid.Value != "1.3.6.1.4.1.311.3.3.1")
                    continue;
                foreach (AsnEncodedData value in attribute.Values)
                {
                    SignedCms token = new SignedCms();
                    try
                    {
                        token.Decode(value.RawData);
                        timestamps.Add(new TimestampSignature(ReadGenTime(token.ContentInfo.Content)));
                    }
                    catch (CryptographicException)
                    {
                    }
                }
            }
            return timestamps;
        }

        private static DateTimeOffset? SigningTime(SignerInfo signer)
        {
            foreach (CryptographicAttributeObject attribute in signer.SignedAttributes)
                foreach (AsnEncodedData value in attribute.Values)
                    if (value is Pkcs9SigningTime signingTime)
                        return new DateTimeOffset(signingTime.SigningTime.ToUniversalTime(), TimeSpan.Zero);
            return null;
        }

        /// <summary>
        /// Reads genTime, the fifth field of TSTInfo (RFC 3161 section 2.4.2): SEQUENCE { version,
        /// policy, messageImprint, serialNumber, genTime GeneralizedTime, ... }.
        /// </summary>
        private static DateTimeOffset? ReadGenTime(byte[] tstInfo)
        {
            int pos = 0;
            ReadHeader(tstInfo, ref pos, out int tag, out int length);
            if (tag != 0x30)
                return null;
            for (int field = 0; field < 5 && pos < tstInfo.Length; field++)
            {
                ReadHeader(tstInfo, ref pos, out tag, out length);
                if (tag == 0x18)
                {
                    string text = System.Text.Encoding.ASCII.GetString(tstInfo, pos, length).TrimEnd('Z');
                    int dot = text.IndexOf('.');
                    if (dot >= 0)
                        text = text.Substring(0, dot);
                    return new DateTimeOffset(DateTime.ParseExact(text, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture), TimeSpan.Zero);
                }
                pos += length;
            }
            return null;
        }

        private static void ReadHeader(byte[] der, ref int pos, out int tag, out int length)
        {
            tag = der[pos++];
            int first = der[pos++];
            if (first < 0x80)
            {
                length = first;
                return;
            }
            length = 0;
            for (int i = 0; i < (first & 0x7F); i++)
                length = (length << 8) | der[pos++];
        }

        /// <summary>
        /// The PKCS#7 entries (WIN_CERT_TYPE_PKCS_SIGNED_DATA) of the PE certificate table, which data
        /// directory 4 locates by file offset.
        /// </summary>
        private static IEnumerable<byte[]> ReadCertificateTable(byte[] file)
        {
            List<byte[]> result = new List<byte[]>();
            if (file.Length < 0x40 || file[0] != 'M' || file[1] != 'Z')
                return result;
            int peOffset = BitConverter.ToInt32(file, 0x3C);
            if (peOffset < 0 || peOffset + 24 > file.Length || BitConverter.ToUInt32(file, peOffset) != 0x00004550)
                return result;
            int optionalHeader = peOffset + 24;
            ushort magic = BitConverter.ToUInt16(file, optionalHeader);
            int dataDirectories = optionalHeader + (magic == 0x20B ? 112 : 96);
            int securityEntry = dataDirectories + 4 * 8;
            if (securityEntry + 8 > file.Length)
                return result;
            int tableOffset = BitConverter.ToInt32(file, securityEntry);
            int tableSize = BitConverter.ToInt32(file, securityEntry + 4);
            int pos = tableOffset;
            while (tableSize > 0 && pos + 8 <= tableOffset + tableSize && pos + 8 <= file.Length)
            {
                int length = BitConverter.ToInt32(file, pos);
                ushort certificateType = BitConverter.ToUInt16(file, pos + 6);
                if (length < 8 || pos + length > file.Length)
                    break;
                if (certificateType == 2)
                    result.Add(file.Skip(pos + 8).Take(length - 8).ToArray());
                // Entries are aligned on 8 bytes.
                pos += (length + 7) & ~7;
            }
            return result;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public IntPtr pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
            public IntPtr pSignatureSettings;
        }

        [DllImport("wintrust.dll", ExactSpelling = true, SetLastError = false, CharSet = CharSet.Unicode)]
        private static extern uint WinVerifyTrust(IntPtr hwnd, ref Guid pgActionID, ref WINTRUST_DATA pWVTData);
    }
}
