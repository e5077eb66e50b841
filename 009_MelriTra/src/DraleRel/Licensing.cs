/*
 * Activates and deactivates this machine against a licence server using a six-part activation
 * code, and returns every outcome as an F# async value. createActivator computes an id once
 * through ud, creates a mutable cell shared by both operations, and returns an Activator holding
 * two closures over that state. Activation builds a device id and a verify URL, then sends a GET
 * request and reads the response body. It parses the JSON into a LicenceServerResponse, and on
 * success stores the code and device id in the shared cell. Deactivation reads that cell and sends
 * a second GET built from the stored values, failing with Unknown if nothing has been stored. Both
 * chains run inside a try-with whose handler returns a value for every exception, so callers
 * receive results instead of exceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Newtonsoft.Json.Linq;

namespace MelriTra
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static partial class Licensing
    {
        /// <summary>
        /// Turns a licence type into its display word. Because the checks run in this order, any
        /// case other than Personal and Acedemic produces "Business".
        /// </summary>
        public static string licenceTypeToStr(ViewModel.LicenceType _arg1)
        {
            if (_arg1.IsPersonal)
                return "Personal";
            if (_arg1.IsAcedemic)
                return "Acedemic";
            return "Business";
        }

        /// <summary>
        /// Turns an exception from the deactivation chain into an async that completes at once with
        /// an Error. DeactivationExceptionHandler calls it for every exception that TryDeactivation
        /// catches.
        /// </summary>
        internal static FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>> handleDeactivationException(Exception exception)
        {
            // This is a type test, so subclasses of WebException also count as network failures.
            if (exception is WebException)
            {
                var networkError = FSharpResult<Unit, ViewModel.DeactivationFailure>.NewError(ViewModel.DeactivationFailure.Network);
                return AsyncPrimitives.MakeAsync(new ReturnDeactivationNetworkError(networkError));
            }

            // Every other exception type falls through to Unknown, including failures raised while
            // building the request.
            var error = FSharpResult<Unit, ViewModel.DeactivationFailure>.NewError(ViewModel.DeactivationFailure.Unknown);
            return AsyncPrimitives.MakeAsync(new ReturnDeactivationUnknownError(error));
        }

        /// <summary>
        /// Turns an exception from the activation chain into an async that completes at once with a
        /// Failure. A WebException gives NetworkError, and a JsonReaderException from JObject.Parse
        /// gives CouldNotParseResponse. Any other exception also gives NetworkError.
        /// </summary>
        internal static FSharpAsync<ViewModel.ActivationResult> handleActivationException(Exception exception)
        {
            if (exception is WebException)
            {
                var error = ViewModel.ActivationResult.NewFailure(ViewModel.ActivationFailure.NetworkError);
                return AsyncPrimitives.MakeAsync(new ReturnActivationNetworkError(error));
            }

            // JObject.Parse raises this when the body is not valid JSON.
            if (exception is Newtonsoft.Json.JsonReaderException)
            {
                var error = ViewModel.ActivationResult.NewFailure(ViewModel.ActivationFailure.CouldNotParseResponse);
                return AsyncPrimitives.MakeAsync(new ReturnActivationParseError(error));
            }

            // Fallback for all remaining exceptions, for example the MatchFailureException thrown
            // for an unrecognised result or licence-type string. Callers cannot tell these apart
            // from a real network failure.
            var error2 = ViewModel.ActivationResult.NewFailure(ViewModel.ActivationFailure.NetworkError);
            return AsyncPrimitives.MakeAsync(new ReturnActivationUnknownError(error2));
        }

        /// <summary>
        /// Builds the text form of an activation code. Each part becomes four upper-case hex digits
        /// through ActivationCodePartToHex, the parts are joined with hyphens, and the whole string
        /// is lower-cased. For example, (6699, 0, 255, 4096, 1, 65535) gives
        /// "1a2b-0000-00ff-1000-0001-ffff". The zero padding keeps every code at 29 characters, so
        /// the same parts always give the same string in the device id and in both URLs.
        /// </summary>
        internal static string formatActivationCode(ushort activationCode0, ushort activationCode1, ushort activationCode2, ushort activationCode3, ushort activationCode4, ushort activationCode5)
            => string.Join("-",
                ListModule.Map(new ActivationCodePartToHex(),
                    FSharpList<ushort>.Cons(
                        activationCode0,
                        FSharpList<ushort>.Cons(
                            activationCode1,
                            FSharpList<ushort>.Cons(
                                activationCode2,
                                FSharpList<ushort>.Cons(
                                    activationCode3,
                                    FSharpList<ushort>.Cons(activationCode4,
                                        FSharpList<ushort>.Cons(activationCode5, FSharpList<ushort>.Empty))))))))
                .ToLowerInvariant();

        /// <summary>
        /// Holds the URL formatter after it has taken its first argument. Invoke supplies the
        /// second string and returns the finished URL.
        /// </summary>
        [Serializable]
        internal sealed class VerifyUrlLastArgument : FSharpFunc<string, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> clo2;

            [DebuggerNonUserCode]
            internal VerifyUrlLastArgument(FSharpFunc<string, string> clo2)
            {
                this.clo2 = clo2;
            }

            public override string Invoke(string arg20)
            {
                return clo2.Invoke(arg20);
            }
        }

        /// <summary>
        /// Curried wrapper around the verify URL format, which has two %s holes.
        /// SendActivationRequest passes the device id first and the formatted code second, so this
        /// argument order must match the order of the holes.
        /// </summary>
        [Serializable]
        internal sealed class VerifyUrlFormatter : FSharpFunc<string, FSharpFunc<string, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> clo1;

            [DebuggerNonUserCode]
            internal VerifyUrlFormatter(FSharpFunc<string, FSharpFunc<string, string>> clo1)
            {
                this.clo1 = clo1;
            }

            public override FSharpFunc<string, string> Invoke(string arg10)
            {
                // Applies the first argument and wraps the partly applied formatter, so the second
                // argument can follow.
                var clo2 = clo1.Invoke(arg10);
                return new VerifyUrlLastArgument(clo2);
            }
        }

        /// <summary>
        /// Async step that completes at once with the body text. CloseResponseReader returns it
        /// after releasing the reader and the stream.
        /// </summary>
        [Serializable]
        internal sealed class ReturnResponseText : FSharpFunc<AsyncActivation<string>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string responseText;

            [DebuggerNonUserCode]
            internal ReturnResponseText(string responseText)
            {
                this.responseText = responseText;
            }

            public override AsyncReturn Invoke(AsyncActivation<string> ctxt)
            {
                return ctxt.OnSuccess(responseText);
            }
        }

        /// <summary>
        /// Continuation that runs after ReadToEndAsync has finished. It receives the body text,
        /// disposes the reader and then the stream, and passes the text on unchanged. If the read
        /// fails, this step never runs and the exception goes to the activation try-with instead.
        /// </summary>
        [Serializable]
        internal sealed class CloseResponseReader : FSharpFunc<string, FSharpAsync<string>>
        {
            public Stream      responseStream;

            public StreamReader streamReader;

            [DebuggerNonUserCode]
            internal CloseResponseReader(Stream responseStream, StreamReader streamReader)
            {
                this.responseStream = responseStream;
                this.streamReader   = streamReader;
            }

            public override FSharpAsync<string> Invoke(string responseText)
            {
                // The reader is disposed before the stream it wraps.
                streamReader.Dispose();
                responseStream.Dispose();
                return AsyncPrimitives.MakeAsync(new ReturnResponseText(responseText));
            }
        }

        /// <summary>
        /// Binds the asynchronous read to CloseResponseReader, so disposal happens only after the
        /// whole body has been read.
        /// </summary>
        [Serializable]
        internal sealed class BindResponseText : FSharpFunc<AsyncActivation<string>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<string> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpAsync<string>> binder;

            [DebuggerNonUserCode]
            internal BindResponseText(FSharpAsync<string> computation, FSharpFunc<string, FSharpAsync<string>> binder)
            {
                this.computation = computation;
                this.binder      = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<string> ctxt)
            {
                // Runs the computation, then hands its string result to the binder within the same
                // async context.
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Delayed body of the read step. It opens the response stream, starts an asynchronous read
        /// to the end, and binds the text to CloseResponseReader. Because it is wrapped in Delay,
        /// the stream is opened only when the async actually runs.
        /// </summary>
        [Serializable]
        internal sealed class ReadResponseText : FSharpFunc<Unit, FSharpAsync<string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public WebResponse response;

            [DebuggerNonUserCode]
            internal ReadResponseText(WebResponse response)
            {
                this.response = response;
            }

            public override FSharpAsync<string> Invoke(Unit unitVar)
            {
                var responseStream = response.GetResponseStream();
                // StreamReader with no encoding argument reads UTF-8 by default and honours a
                // byte-order mark if one is present.
                var streamReader   = new StreamReader(responseStream);
                // AwaitTask turns the Task<string> into an F# async so it can be bound. A faulted
                // task raises its exception inside the async chain.
                var computation    = FSharpAsync.AwaitTask(streamReader.ReadToEndAsync());
                var binder         = new CloseResponseReader(responseStream, streamReader);
                return AsyncPrimitives.MakeAsync(new BindResponseText(computation, binder));
            }
        }

        /// <summary>
        /// Parses one two-character hex piece into a byte, for example "ff" gives 255 and "0a"
        /// gives 10. Convert.ToByte with base 16 throws FormatException on any character outside
        /// 0-9, a-f and A-F.
        /// </summary>
        [Serializable]
        internal sealed class HexPairToByte : FSharpFunc<string, byte>
        {
            [DebuggerNonUserCode]
            internal HexPairToByte()
            {
            }

            public override byte Invoke(string str)
            {
                return Convert.ToByte(str, 16);
            }
        }

        [CompilationMapping(SourceConstructFlags.Closure)]
        [Serializable]
        internal sealed class SignatureHexPairs : GeneratedSequenceBase<string>
        {
            /// <summary>
            /// The source string is kept so that GetFreshEnumerator can start a new pass over it.
            /// </summary>
            public string signature;

            /// <summary>
            /// Enumerator over the pair indices. It is null before the first step and after
            /// completion.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public IEnumerator<int> enumerator;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int pc;

            /// <summary>
            /// Holds the piece most recently yielded, and becomes null once the sequence ends.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string current;

            public SignatureHexPairs(
                string             signature,
                IEnumerator<int>   enumerator,
                int                pc,
                string             current)
            {
                this.signature  = signature;
                this.enumerator = enumerator;
                this.pc         = pc;
                this.current    = current;
            }

            /// <summary>
            /// Advances one step. It returns 1 with the next piece stored in current, or 0 once the
            /// indices run out, at which point it disposes the enumerator and sets pc to 3. A call
            /// made in state 3 returns 0 straight away.
            /// </summary>
            public override int GenerateNext(ref IEnumerable<string> next)
            {
                if (pc != 3)
                {
                    if (pc != 1)
                    {
                        if (pc != 2)
                        {
                            // The range runs from 0 to Length/2 - 1. For a string of length 7 that
                            // is 0..2, so the seventh character is never read, and for length 0 or
                            // 1 the range is empty. The range is turned into a list before it is
                            // enumerated.
                            enumerator = ((IEnumerable<int>) SeqModule.ToList(Operators.CreateSequence(
                                    Operators.OperatorIntrinsics.RangeInt32(0, 1, signature.Length / 2 - 1))))
                                .GetEnumerator();
                            // State 1 means the index enumerator now exists and must be disposed
                            // later.
                            pc = 1;
                        }

                        // State 0 and state 2 both reach this point: state 0 after building the
                        // indices, and state 2 to continue from the last piece.
                        if (enumerator.MoveNext())
                        {
                            var i = enumerator.Current;
                            pc      = 2;
                            // Index i covers characters 2i and 2i+1. For example, i = 1 on
                            // "0a1bff" gives "1b".
                            current = signature.Substring(i * 2, 2);
                            return 1;
                        }
                    }

                    // pc is set to finished before the enumerator is disposed, so the sequence
                    // counts as finished even if Dispose throws.
                    pc = 3;
                    LanguagePrimitives.IntrinsicFunctions.Dispose(enumerator);
                    enumerator = null;
                }

                // Clears the last piece so that LastGenerated returns null after the end.
                current = null;
                return 0;
            }

            /// <summary>
            /// Ends the sequence early, for example when a consumer stops enumerating. It loops
            /// until pc is 3, disposing the index enumerator if iteration had started. It keeps the
            /// last exception raised, unwrapped from RuntimeWrappedException if needed, and
            /// rethrows it only after the state is final.
            /// </summary>
            public override void Close()
            {
                Exception ex = null;
                while (pc != 3)
                {
                    try
                    {
                        // In state 0 no enumerator has been created yet, so there is nothing to
                        // dispose.
                        if (pc != 0)
                        {
                            pc = 3;
                            LanguagePrimitives.IntrinsicFunctions.Dispose(enumerator);
                        }

                        pc      = 3;
                        current = null;
                    }
                    catch (Exception ex2)
                    {
                        // Non-Exception objects thrown by other languages arrive wrapped, and this
                        // unwraps them so the original error is the one rethrown.
                        var ex3 = ex2 is RuntimeWrappedException wrapped ? wrapped.WrappedException : ex2;
                        ex   = (Exception) ex3;
                    }
                }

                if (ex != null)
                {
                    throw ex;
                }
            }

            /// <summary>
            /// Returns true only while an iteration is in progress (states 1 and 2). This tells the
            /// base class that Close has a resource to release.
            /// </summary>
            public override bool CheckClose
            {
                get
                {
                    switch (pc)
                    {
                        case 0:
                        case 3:
                            return false;
                        default:
                            return true;
                    }
                }
            }

            [DebuggerNonUserCode]
            public override string LastGenerated => current;

            [DebuggerNonUserCode]
            public override IEnumerator<string> GetFreshEnumerator()
            {
                // Each fresh enumerator starts in state 0 with no enumerator. The sequence can
                // therefore be walked more than once, with each walk splitting the same signature
                // again.
                return new SignatureHexPairs(signature, null, 0, null);
            }
        }

        /// <summary>
        /// Completed async that carries the Failure built when the server sent no licence info.
        /// </summary>
        [Serializable]
        internal sealed class ReturnActivationFailure : FSharpFunc<AsyncActivation<ViewModel.ActivationResult>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.ActivationResult value;

            [DebuggerNonUserCode]
            internal ReturnActivationFailure(ViewModel.ActivationResult value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<ViewModel.ActivationResult> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Completed async that carries the Success result. It is created only after the shared
        /// cell has been updated.
        /// </summary>
        [Serializable]
        internal sealed class ReturnActivationSuccess : FSharpFunc<AsyncActivation<ViewModel.ActivationResult>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.ActivationResult value;

            [DebuggerNonUserCode]
            internal ReturnActivationSuccess(ViewModel.ActivationResult value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<ViewModel.ActivationResult> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Final step of activation, which turns the response body into an ActivationResult. It
        /// disposes the response, parses the JSON, maps the result string and the optional licence
        /// info, and on success records the code and device id in the shared cell. Whether the
        /// outcome is Success depends only on licenceInfo being non-null, not on the result string.
        /// </summary>
        [Serializable]
        internal sealed class ParseActivationResponse : FSharpFunc<string, FSharpAsync<ViewModel.ActivationResult>>
        {
            /// <summary>
            /// Shared with the deactivation closures made by the same createActivator call. Only
            /// this step writes to it.
            /// </summary>
            public FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                currentActivationCodeAndDeviceId;

            /// <summary>
            /// The six parts the user entered, stored together with the device id on success.
            /// </summary>
            public Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode;

            /// <summary>
            /// Device id that SendActivationRequest computed for this attempt and sent to the
            /// server.
            /// </summary>
            public string unuiqueId;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public WebResponse response;

            [DebuggerNonUserCode]
            internal ParseActivationResponse(
                FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                               currentActivationCodeAndDeviceId,
                Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode, string unuiqueId,
                WebResponse response)
            {
                this.currentActivationCodeAndDeviceId = currentActivationCodeAndDeviceId;
                this.activationCode                   = activationCode;
                this.unuiqueId                        = unuiqueId;
                this.response                         = response;
            }

            public override FSharpAsync<ViewModel.ActivationResult> Invoke(string responseText)
            {
                // ReadResponseText has already read the whole body, so the response can be
                // released before parsing. A later parse error therefore does not leave it open.
                response.Dispose();

                // Malformed text throws JsonReaderException here, which the activation try-with
                // maps to CouldNotParseResponse.
                var     deserialized          = JObject.Parse(responseText);
                var     licenceInfoDeserilied = deserialized["licenceInfo"].Value<JObject>();
                var     signature             = licenceInfoDeserilied?["signature"].Value<string>();
                var     result                = deserialized["result"].Value<string>();
                LicenceServerResponseType licenceServerResponseType;
                // Only these three exact, case-sensitive strings are accepted. Any other value
                // throws MatchFailureException, which the try-with reports as NetworkError.
                if (string.Equals(result, "validActivationCode"))
                    licenceServerResponseType = LicenceServerResponseType.ValidActivationCode;
                else if (string.Equals(result, "validActivationCodeButTooManyDevices"))
                    licenceServerResponseType = LicenceServerResponseType.ValidActivationCodeButTooManyDevices;
                else if (string.Equals(result, "invalidActivationCode"))
                    licenceServerResponseType = LicenceServerResponseType.InvalidActivationCode;
                else
                    throw new MatchFailureException(@"\\Mac\Dropbox\Projects\Epic Pen Projects\EpicPen\DraleRel\Licensing.fs",
                        206,
                        34);

                FSharpOption<ViewModel.LicenceInfo> licenceInforOption;
                // An explicit JSON null here means the server granted no licence, and this is the
                // only branch that leads to a Failure.
                if (deserialized["licenceInfo"].Type == JTokenType.Null)
                {
                    licenceInforOption = null;
                }
                else
                {
                    // Converts the hex signature to bytes through SignatureHexPairs and
                    // HexPairToByte. A non-hex character throws FormatException here, which ends
                    // up as a NetworkError failure.
                    var signatureBytes = ArrayModule.OfSeq(SeqModule.Map(new HexPairToByte(), new SignatureHexPairs(signature, null, 0, null)));
                    var licenceTypeStr = licenceInfoDeserilied["licenceType"].Value<string>();
                    ViewModel.LicenceType licenceType;
                    // Single-letter codes map as "p" to Personal, "b" to Business and "a" to
                    // Acedemic. Any other value throws MatchFailureException.
                    if (string.Equals(licenceTypeStr, "p"))
                        licenceType = ViewModel.LicenceType.Personal;
                    else if (string.Equals(licenceTypeStr, "b"))
                        licenceType = ViewModel.LicenceType.Business;
                    else if (string.Equals(licenceTypeStr, "a"))
                        licenceType = ViewModel.LicenceType.Acedemic;
                    else
                        throw new MatchFailureException(
                            @"\\Mac\Dropbox\Projects\Epic Pen Projects\EpicPen\DraleRel\Licensing.fs", 224,
                            46);

                    // Keeps the licensee name and the signature text together with the licence
                    // type.
                    var licenceInfo =
                        new ViewModel.LicenceInfo(licenceType, licenceInfoDeserilied["licenceeName"].Value<string>(),
                            signature, null);
                    licenceInforOption = FSharpOption<ViewModel.LicenceInfo>.Some(licenceInfo);
                }

                var licenceServerResponse = new LicenceServerResponse(licenceServerResponseType, licenceInforOption);
                var fSharpOption          = licenceServerResponse.licenceInfo;
                ViewModel.ActivationResult activationResult;
                // With no licence info, the result is TooManyDevicesActivated when the server said
                // the code is valid but over its device limit. Otherwise it is
                // InvalidActivationCode, which also covers a validActivationCode reply that
                // arrived without licence info.
                if (fSharpOption == null)
                {
                    if (licenceServerResponse.result.IsValidActivationCodeButTooManyDevices)
                        activationResult = ViewModel.ActivationResult.NewFailure(ViewModel.ActivationFailure.TooManyDevicesActivated);
                    else
                        activationResult = ViewModel.ActivationResult.NewFailure(ViewModel.ActivationFailure.InvalidActivationCode);
                    var value = activationResult;
                    return AsyncPrimitives.MakeAsync(new ReturnActivationFailure(value));
                }

                var    value2      = fSharpOption.Value;
                var    creds       = new Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>(activationCode, unuiqueId);
                // Records the exact code and device id the server accepted, so a later
                // deactivation targets the same registration. A later successful activation
                // replaces them.
                currentActivationCodeAndDeviceId.contents = FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>.Some(creds);
                activationResult = ViewModel.ActivationResult.NewSuccess(value2);
                return AsyncPrimitives.MakeAsync(new ReturnActivationSuccess(activationResult));
            }
        }

        /// <summary>
        /// Runs the body read and feeds the resulting text into ParseActivationResponse.
        /// </summary>
        [Serializable]
        internal sealed class BindActivationResponseText : FSharpFunc<AsyncActivation<ViewModel.ActivationResult>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<string> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpAsync<ViewModel.ActivationResult>> binder;

            [DebuggerNonUserCode]
            internal BindActivationResponseText(FSharpAsync<string> computation, FSharpFunc<string, FSharpAsync<ViewModel.ActivationResult>> binder)
            {
                this.computation = computation;
                this.binder      = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<ViewModel.ActivationResult> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Continuation that runs once the HTTP response arrives. It carries the attempt's code,
        /// device id and shared cell forward to the parsing step.
        /// </summary>
        [Serializable]
        internal sealed class ReadActivationResponse : FSharpFunc<WebResponse, FSharpAsync<ViewModel.ActivationResult>>
        {
            public FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                currentActivationCodeAndDeviceId;

            public Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode;

            public string unuiqueId;

            [DebuggerNonUserCode]
            internal ReadActivationResponse(
                FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                    currentActivationCodeAndDeviceId,
                Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode,
                string unuiqueId)
            {
                this.currentActivationCodeAndDeviceId = currentActivationCodeAndDeviceId;
                this.activationCode                   = activationCode;
                this.unuiqueId                        = unuiqueId;
            }

            public override FSharpAsync<ViewModel.ActivationResult> Invoke(WebResponse response)
            {
                // Delay means the response stream is not opened until this async runs.
                var computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new ReadResponseText(response));
                // The response itself is passed along so the parsing step can dispose it once the
                // body has been read.
                var binder      = new ParseActivationResponse(currentActivationCodeAndDeviceId, activationCode, unuiqueId, response);

                return AsyncPrimitives.MakeAsync(new BindActivationResponseText(computation, binder));
            }
        }

        /// <summary>
        /// Binds the pending GET response to ReadActivationResponse.
        /// </summary>
        [Serializable]
        internal sealed class BindActivationResponse : FSharpFunc<AsyncActivation<ViewModel.ActivationResult>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<WebResponse> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<WebResponse, FSharpAsync<ViewModel.ActivationResult>> binder;

            [DebuggerNonUserCode]
            internal BindActivationResponse(FSharpAsync<WebResponse> computation, FSharpFunc<WebResponse, FSharpAsync<ViewModel.ActivationResult>> binder)
            {
                this.computation = computation;
                this.binder      = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<ViewModel.ActivationResult> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Delayed body of one activation attempt, run inside TryActivation so that any exception
        /// from it or from later steps becomes a Failure. It builds the device id, sets
        /// process-wide TLS options, builds the verify URL, applies an optional proxy, and sends a
        /// GET whose response flows on to ReadActivationResponse.
        /// </summary>
        [Serializable]
        internal sealed class SendActivationRequest : FSharpFunc<Unit, FSharpAsync<ViewModel.ActivationResult>>
        {
            public FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy;

            /// <summary>
            /// This holds the value createActivator obtained from ud, not the raw machine id.
            /// </summary>
            public string machineId;

            public FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                currentActivationCodeAndDeviceId;

            public Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode2;

            [DebuggerNonUserCode]
            internal SendActivationRequest(
                FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy,
                string machineId,
                FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                    currentActivationCodeAndDeviceId,
                Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode2)
            {
                this.getProxy                         = getProxy;
                this.machineId                        = machineId;
                this.currentActivationCodeAndDeviceId = currentActivationCodeAndDeviceId;
                this.activationCode2                  = activationCode2;
            }

            public override FSharpAsync<ViewModel.ActivationResult> Invoke(Unit unitVar)
            {
                // Builds the device id for this attempt by passing ud the formatted code, then the
                // id from createActivator, then a trailing "0", concatenated. For example,
                // "1a2b-0000-00ff-1000-0001-ffff" + id + "0". The same code on the same Activator
                // always produces the same input string.
                var unuiqueId = Licensing.ud(formatActivationCode(activationCode2.Item1, activationCode2.Item2, activationCode2.Item3,
                    activationCode2.Item4, activationCode2.Item5,
                    activationCode2.Item6) + machineId + "0");

                var     signature         = SHA256.Create().ComputeHash(new UTF8Encoding().GetBytes(unuiqueId));
                // ServicePointManager settings are global, so they affect every later
                // HttpWebRequest in the process, not only this one.
                ServicePointManager.Expect100Continue = true;
                // Forces TLS 1.2 for the HTTPS call to the licence server.
                ServicePointManager.SecurityProtocol  = SecurityProtocolType.Tls12;
                var format =
                    PrintfModule.PrintFormatToStringThen(
                        new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>(
                            "https://licencing.example/verifyActivation?deviceId=%s&activationCode=%s"));
                // The device id fills the first %s and the formatted code fills the second.
                var url = FSharpFunc<string, string>.InvokeFast(new VerifyUrlFormatter(format), unuiqueId,
                    formatActivationCode(activationCode2.Item1, activationCode2.Item2, activationCode2.Item3,
                        activationCode2.Item4, activationCode2.Item5, activationCode2.Item6));
                var request = WebRequest.CreateHttp(url);
                // getProxy is called on every attempt, so a changed proxy takes effect on the next
                // activation. None leaves the request's default proxy setting in place.
                var proxyOption = getProxy.Invoke(null);

                if (proxyOption != null)
                {
                    var proxy = proxyOption.Value;
                    // Host name and port come from the tuple, in that order.
                    request.Proxy = new WebProxy(proxy.Item1, proxy.Item2);
                }

                request.Accept = "*/*";
                // AsyncGetResponse starts the request only when the returned async runs.
                var computation = WebExtensions.AsyncGetResponse(request);
                var binder      = new ReadActivationResponse(currentActivationCodeAndDeviceId, activationCode2, unuiqueId);
                return AsyncPrimitives.MakeAsync(new BindActivationResponse(computation, binder));
            }
        }

        /// <summary>
        /// Exception handler for TryActivation. It returns Some for every exception, so no
        /// exception escapes the activation async.
        /// </summary>
        [Serializable]
        internal sealed class ActivationExceptionHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<ViewModel.ActivationResult>>>
        {
            [DebuggerNonUserCode]
            internal ActivationExceptionHandler()
            {
            }

            public override FSharpOption<FSharpAsync<ViewModel.ActivationResult>> Invoke(Exception edi)
            {
                return FSharpOption<FSharpAsync<ViewModel.ActivationResult>>.Some(handleActivationException(edi));
            }
        }

        /// <summary>
        /// Wraps the delayed request in a try-with. Failures anywhere in the chain, including in
        /// continuations bound later, become results through handleActivationException.
        /// </summary>
        [Serializable]
        internal sealed class TryActivation : FSharpFunc<AsyncActivation<ViewModel.ActivationResult>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<ViewModel.ActivationResult> computation;

            [DebuggerNonUserCode]
            internal TryActivation(FSharpAsync<ViewModel.ActivationResult> computation)
            {
                this.computation = computation;
            }

            public override AsyncReturn Invoke(AsyncActivation<ViewModel.ActivationResult> ctxt)
            {
                return AsyncPrimitives.TryWith(ctxt, computation, new ActivationExceptionHandler());
            }
        }

        /// <summary>
        /// Builds the try-with around a delayed SendActivationRequest. Delay ensures the request is
        /// built each time the async runs, not when the async is created.
        /// </summary>
        [Serializable]
        internal sealed class ActivationAttempt : FSharpFunc<Unit, FSharpAsync<ViewModel.ActivationResult>>
        {
            public FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy;

            public string machineId;

            public FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                currentActivationCodeAndDeviceId;

            public Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode;

            [DebuggerNonUserCode]
            internal ActivationAttempt(
                FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy, string machineId,
                FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                    currentActivationCodeAndDeviceId,
                Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode)
            {
                this.getProxy                         = getProxy;
                this.machineId                        = machineId;
                this.currentActivationCodeAndDeviceId = currentActivationCodeAndDeviceId;
                this.activationCode                   = activationCode;
            }

            public override FSharpAsync<ViewModel.ActivationResult> Invoke(Unit unitVar)
            {
                var computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                    new SendActivationRequest(getProxy, machineId, currentActivationCodeAndDeviceId, activationCode));

                return AsyncPrimitives.MakeAsync(new TryActivation(computation));
            }
        }

        /// <summary>
        /// The attemptActivation function stored in Activator. Calling it with a code returns a
        /// cold async: nothing is sent until the caller starts it, and starting the same async
        /// twice sends two requests.
        /// </summary>
        [Serializable]
        internal sealed class AttemptActivation : FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ViewModel.ActivationResult>>
        {
            public FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy;

            public string machineId;

            public FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                currentActivationCodeAndDeviceId;

            [DebuggerNonUserCode]
            internal AttemptActivation(
                FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy, string machineId,
                FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                    currentActivationCodeAndDeviceId)
            {
                this.getProxy                         = getProxy;
                this.machineId                        = machineId;
                this.currentActivationCodeAndDeviceId = currentActivationCodeAndDeviceId;
            }

            public override FSharpAsync<ViewModel.ActivationResult> Invoke(Tuple<ushort, ushort, ushort, ushort, ushort, ushort> activationCode)
            {
                // The outer Delay defers even building the try-with until the async is run.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new ActivationAttempt(getProxy, machineId,
                    currentActivationCodeAndDeviceId, activationCode));
            }
        }

        /// <summary>
        /// Completed async that carries the Error used when no activation has been recorded.
        /// </summary>
        [Serializable]
        internal sealed class ReturnNoActivation : FSharpFunc<AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>>,
            AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpResult<Unit, ViewModel.DeactivationFailure> value;

            [DebuggerNonUserCode]
            internal ReturnNoActivation(FSharpResult<Unit, ViewModel.DeactivationFailure> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Holds the deactivate formatter after its first argument has been applied. Invoke
        /// supplies the code and returns the URL.
        /// </summary>
        [Serializable]
        internal sealed class DeactivateUrlLastArgument : FSharpFunc<string, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> clo2;

            [DebuggerNonUserCode]
            internal DeactivateUrlLastArgument(FSharpFunc<string, string> clo2)
            {
                this.clo2 = clo2;
            }

            public override string Invoke(string arg20)
            {
                return clo2.Invoke(arg20);
            }
        }

        /// <summary>
        /// Same curried two-hole wrapper as the verify one, but for the deactivate URL. The device
        /// id goes first and the code second.
        /// </summary>
        [Serializable]
        internal sealed class DeactivateUrlFormatter : FSharpFunc<string, FSharpFunc<string, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> clo1;

            [DebuggerNonUserCode]
            internal DeactivateUrlFormatter(FSharpFunc<string, FSharpFunc<string, string>> clo1)
            {
                this.clo1 = clo1;
            }

            public override FSharpFunc<string, string> Invoke(string arg10)
            {
                var clo2 = clo1.Invoke(arg10);
                return new DeactivateUrlLastArgument(clo2);
            }
        }

        /// <summary>
        /// Completed async that carries the status-based outcome from ReadDeactivationResponse.
        /// </summary>
        [Serializable]
        internal sealed class ReturnDeactivationResult : FSharpFunc<AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>>,
            AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpResult<Unit, ViewModel.DeactivationFailure> value;

            [DebuggerNonUserCode]
            internal ReturnDeactivationResult(FSharpResult<Unit, ViewModel.DeactivationFailure> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Decides the deactivation outcome from the HTTP status code. It does not read the
        /// response body.
        /// </summary>
        [Serializable]
        internal sealed class ReadDeactivationResponse : FSharpFunc<WebResponse, FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>>
        {
            [DebuggerNonUserCode]
            internal ReadDeactivationResponse()
            {
            }

            public override FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>> Invoke(WebResponse response)
            {
                // The cast assumes the response is an HttpWebResponse. An InvalidCastException
                // here would be caught by TryDeactivation and become Unknown.
                var               statusCode = ((HttpWebResponse) response).StatusCode;
                FSharpResult<Unit, ViewModel.DeactivationFailure> result;
                // Only 200 OK and 204 No Content count as success. Any other status that reaches
                // this point gives Unknown.
                if (statusCode == HttpStatusCode.OK || statusCode == HttpStatusCode.NoContent)
                    result = FSharpResult<Unit, ViewModel.DeactivationFailure>.NewOk(null);
                else
                    result = FSharpResult<Unit, ViewModel.DeactivationFailure>.NewError(ViewModel.DeactivationFailure.Unknown);

                var error = result;
                return AsyncPrimitives.MakeAsync(new ReturnDeactivationResult(error));
            }
        }

        /// <summary>
        /// Binds the deactivation GET to ReadDeactivationResponse.
        /// </summary>
        [Serializable]
        internal sealed class BindDeactivationResponse : FSharpFunc<AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>>,
            AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<WebResponse> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<WebResponse, FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>> binder;

            [DebuggerNonUserCode]
            internal BindDeactivationResponse(FSharpAsync<WebResponse> computation,
                FSharpFunc<WebResponse, FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>> binder)
            {
                this.computation = computation;
                this.binder      = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Delayed body of a deactivation. It reads the shared cell at run time, so it sees an
        /// activation that succeeded after this async was created.
        /// </summary>
        [Serializable]
        internal sealed class SendDeactivationRequest : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>>
        {
            public FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy;

            public FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                currentActivationCodeAndDeviceId;

            [DebuggerNonUserCode]
            internal SendDeactivationRequest(FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy,
                FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                    currentActivationCodeAndDeviceId)
            {
                this.getProxy                         = getProxy;
                this.currentActivationCodeAndDeviceId = currentActivationCodeAndDeviceId;
            }

            public override FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>> Invoke(Unit unitVar)
            {
                var option = currentActivationCodeAndDeviceId.contents;
                // No activation has succeeded through this Activator, so it returns Unknown
                // without contacting the server.
                if (option == null)
                {
                    var error = FSharpResult<Unit, ViewModel.DeactivationFailure>.NewError(ViewModel.DeactivationFailure.Unknown);
                    return AsyncPrimitives.MakeAsync(new ReturnNoActivation(error));
                }

                // The cell is read but left unchanged, so the stored code and device id remain
                // after this call.
                var tuple           = option.Value;
                var unuiqueId       = tuple.Item2;
                var activationCode  = tuple.Item1;
                var format =
                    PrintfModule.PrintFormatToStringThen(
                        new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>(
                            "https://licencing.example/deactivateMachine?deviceId=%s&activationCode=%s"));
                // Uses the device id and code the server accepted at activation time, not values
                // recomputed now.
                var url = FSharpFunc<string, string>.InvokeFast(new DeactivateUrlFormatter(format), unuiqueId,
                    formatActivationCode(activationCode.Item1, activationCode.Item2, activationCode.Item3, activationCode.Item4,
                        activationCode.Item5, activationCode.Item6));
                var request = Licensing.ub(getProxy, url);
                // As with activation, the request is sent only when the surrounding async runs.
                var computation = WebExtensions.AsyncGetResponse(request);
                var binder      = new ReadDeactivationResponse();

                return AsyncPrimitives.MakeAsync(new BindDeactivationResponse(computation, binder));
            }
        }

        /// <summary>
        /// Exception handler for TryDeactivation. It returns Some for every exception, so none
        /// escape the deactivation async.
        /// </summary>
        [Serializable]
        internal sealed class DeactivationExceptionHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>>>
        {
            [DebuggerNonUserCode]
            internal DeactivationExceptionHandler()
            {
            }

            public override FSharpOption<FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>> Invoke(
                Exception edi)
            {
                return FSharpOption<FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>>.Some(handleDeactivationException(edi));
            }
        }

        /// <summary>
        /// Wraps the delayed deactivation request in a try-with that routes every exception to
        /// handleDeactivationException.
        /// </summary>
        [Serializable]
        internal sealed class TryDeactivation : FSharpFunc<AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>>,
            AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>> computation;

            [DebuggerNonUserCode]
            internal TryDeactivation(FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>> computation)
            {
                this.computation = computation;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>> ctxt)
            {
                return AsyncPrimitives.TryWith(ctxt, computation, new DeactivationExceptionHandler());
            }
        }

        /// <summary>
        /// Builds the try-with around a delayed SendDeactivationRequest, so each run reads the cell
        /// and sends a new request.
        /// </summary>
        [Serializable]
        internal sealed class DeactivationAttempt : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>>
        {
            public FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy;

            public FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                currentActivationCodeAndDeviceId;

            [DebuggerNonUserCode]
            internal DeactivationAttempt(FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy,
                FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                    currentActivationCodeAndDeviceId)
            {
                this.getProxy                         = getProxy;
                this.currentActivationCodeAndDeviceId = currentActivationCodeAndDeviceId;
            }

            public override FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>> Invoke(Unit unitVar)
            {
                var computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                    new SendDeactivationRequest(getProxy, currentActivationCodeAndDeviceId));

                return AsyncPrimitives.MakeAsync(new TryDeactivation(computation));
            }
        }

        /// <summary>
        /// The attemptDeactivation function stored in Activator. Each call returns a new cold async
        /// over the same shared cell.
        /// </summary>
        [Serializable]
        internal sealed class AttemptDeactivation : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>>
        {
            public FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy;

            public FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                currentActivationCodeAndDeviceId;

            [DebuggerNonUserCode]
            internal AttemptDeactivation(FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy,
                FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>
                    currentActivationCodeAndDeviceId)
            {
                this.getProxy                         = getProxy;
                this.currentActivationCodeAndDeviceId = currentActivationCodeAndDeviceId;
            }

            public override FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>> Invoke(Unit unitVar0)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                    new DeactivationAttempt(getProxy, currentActivationCodeAndDeviceId));
            }
        }

        /// <summary>
        /// Formats one code part as exactly four zero-padded upper-case hex digits, for example 255
        /// gives "00FF" and 65535 gives "FFFF". A ushort never needs more than four digits.
        /// </summary>
        [Serializable]
        internal sealed class ActivationCodePartToHex : FSharpFunc<ushort, string>
        {
            [DebuggerNonUserCode]
            internal ActivationCodePartToHex()
            {
            }

            public override string Invoke(ushort part)
            {
                return part.ToString("X4");
            }
        }

        /// <summary>
        /// Completed async that carries the NetworkError failure chosen for a WebException.
        /// </summary>
        [Serializable]
        internal sealed class ReturnActivationNetworkError : FSharpFunc<AsyncActivation<ViewModel.ActivationResult>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.ActivationResult value;

            [DebuggerNonUserCode]
            internal ReturnActivationNetworkError(ViewModel.ActivationResult value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<ViewModel.ActivationResult> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Completed async that carries the CouldNotParseResponse failure chosen for a
        /// JsonReaderException.
        /// </summary>
        [Serializable]
        internal sealed class ReturnActivationParseError : FSharpFunc<AsyncActivation<ViewModel.ActivationResult>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.ActivationResult value;

            [DebuggerNonUserCode]
            internal ReturnActivationParseError(ViewModel.ActivationResult value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<ViewModel.ActivationResult> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Completed async that carries the fallback failure for all other exceptions.
        /// </summary>
        [Serializable]
        internal sealed class ReturnActivationUnknownError : FSharpFunc<AsyncActivation<ViewModel.ActivationResult>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public ViewModel.ActivationResult value;

            [DebuggerNonUserCode]
            internal ReturnActivationUnknownError(ViewModel.ActivationResult value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<ViewModel.ActivationResult> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Completed async that carries the Network error chosen for a WebException during
        /// deactivation.
        /// </summary>
        [Serializable]
        internal sealed class ReturnDeactivationNetworkError : FSharpFunc<AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>>,
            AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpResult<Unit, ViewModel.DeactivationFailure> value;

            [DebuggerNonUserCode]
            internal ReturnDeactivationNetworkError(FSharpResult<Unit, ViewModel.DeactivationFailure> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Completed async that carries the Unknown error for any other exception during
        /// deactivation.
        /// </summary>
        [Serializable]
        internal sealed class ReturnDeactivationUnknownError : FSharpFunc<AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>>,
            AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpResult<Unit, ViewModel.DeactivationFailure> value;

            [DebuggerNonUserCode]
            internal ReturnDeactivationUnknownError(FSharpResult<Unit, ViewModel.DeactivationFailure> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ViewModel.DeactivationFailure>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Three-case union for the server's result field, with one shared instance per case tagged
        /// 0, 1 and 2. Equality, hashing and ordering use only the tag. ValidActivationCode
        /// therefore sorts before InvalidActivationCode, which sorts before
        /// ValidActivationCodeButTooManyDevices.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.SumType)]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        public sealed class LicenceServerResponseType : IEquatable<LicenceServerResponseType>, IStructuralEquatable, IComparable<LicenceServerResponseType>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Case number, 0, 1 or 2, which every comparison and hash below relies on.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly int _tag;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly LicenceServerResponseType _unique_ValidActivationCode =
                new LicenceServerResponseType(0);

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly LicenceServerResponseType _unique_InvalidActivationCode =
                new LicenceServerResponseType(1);

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly LicenceServerResponseType _unique_ValidActivationCodeButTooManyDevices =
                new LicenceServerResponseType(2);

            [DebuggerNonUserCode]
            internal LicenceServerResponseType(int _tag)
            {
                this._tag = _tag;
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static LicenceServerResponseType ValidActivationCode
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
                get => _unique_ValidActivationCode;
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsValidActivationCode
            {
                [DebuggerNonUserCode]
                get => Tag == 0;
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static LicenceServerResponseType InvalidActivationCode
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
                get => _unique_InvalidActivationCode;
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsInvalidActivationCode
            {
                [DebuggerNonUserCode]
                get => Tag == 1;
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static LicenceServerResponseType ValidActivationCodeButTooManyDevices
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
                get => _unique_ValidActivationCodeButTooManyDevices;
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsValidActivationCodeButTooManyDevices
            {
                [DebuggerNonUserCode]
                get => Tag == 2;
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Tag
            {
                [DebuggerNonUserCode]
                get => _tag;
            }

            [DebuggerNonUserCode]
            [SpecialName]
            internal object __DebugDisplay()
            {
                // Text the debugger shows for a value, produced by the %A structured formatter.
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<LicenceServerResponseType, string>>(
                    new PrintfFormat<FSharpFunc<LicenceServerResponseType, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
            }

            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<LicenceServerResponseType, string>>(
                    new PrintfFormat<FSharpFunc<LicenceServerResponseType, string>, Unit, string, string, LicenceServerResponseType>(
                        "%+A")).Invoke(this);
            }

            public int CompareTo(LicenceServerResponseType obj)
            {
                if (this != null)
                {
                    if (obj == null)
                        return 1;
                    var tag         = _tag;
                    var tag2        = obj._tag;
                    if (tag == tag2)
                        return 0;
                    // Returns the tag difference, so comparing tag 2 with tag 0 gives 2. Only the
                    // sign should be relied on.
                    return tag - tag2;
                }

                if (obj != null)
                    return -1;
                return 0;
            }

            /// <summary>
            /// Casts first, so an argument of another type throws InvalidCastException. A null
            /// argument compares as smaller and gives 1.
            /// </summary>
            public int CompareTo(object obj)
            {
                return CompareTo((LicenceServerResponseType) obj);
            }

            /// <summary>
            /// Uses the same tag ordering, and the comparer is not consulted because the cases
            /// carry no data.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                var obj2 = (LicenceServerResponseType) obj;
                if (this != null)
                {
                    if (obj != null)
                    {
                        if (_tag == obj2._tag)
                            return 0;
                        return _tag - obj2._tag;
                    }

                    return 1;
                }

                if (obj != null)
                    return -1;
                return 0;
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                // The hash is the tag itself, 0, 1 or 2.
                if (this != null)
                    return _tag;
                return 0;
            }

            public sealed override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// An object of another type is unequal, and two values are equal when their tags are
            /// equal.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    if (obj is LicenceServerResponseType y)
                    {
                        int tag = _tag;
                        int tag2 = y._tag;
                        return tag == tag2;
                    }

                    return false;
                }

                return obj == null;
            }

            public bool Equals(LicenceServerResponseType obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int tag  = _tag;
                        int tag2 = obj._tag;
                        return tag == tag2;
                    }

                    return false;
                }

                return obj == null;
            }

            public sealed override bool Equals(object obj)
            {
                // Any non-matching object, null included, gives false.
                if (obj is LicenceServerResponseType y) return Equals(y);
                return false;
            }
        }

        /// <summary>
        /// Record pairing the parsed result with the optional licence info. ParseActivationResponse
        /// builds one and reads both fields back. Comparison, equality and hashing go field by
        /// field.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.RecordType)]
        [Serializable]
        public sealed class LicenceServerResponse : IEquatable<LicenceServerResponse>, IStructuralEquatable, IComparable<LicenceServerResponse>, IComparable, IStructuralComparable
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal LicenceServerResponseType _result;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal FSharpOption<ViewModel.LicenceInfo> _licenceInfo;

            /// <summary>
            /// The server's result case, which is always one of the three shared instances when
            /// built by the parser.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public LicenceServerResponseType result => _result;

            /// <summary>
            /// None when the JSON licenceInfo value is null.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public FSharpOption<ViewModel.LicenceInfo> licenceInfo => _licenceInfo;

            public LicenceServerResponse(LicenceServerResponseType result,
                FSharpOption<ViewModel.LicenceInfo>   licenceInfo)
            {
                _result = result;
                _licenceInfo = licenceInfo;
            }

            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<LicenceServerResponse, string>>(
                    new PrintfFormat<FSharpFunc<LicenceServerResponse, string>, Unit, string, string, LicenceServerResponse>(
                        "%+A")).Invoke(this);
            }

            /// <summary>
            /// Orders by result tag first, and compares licenceInfo only when the results tie.
            /// </summary>
            public int CompareTo(LicenceServerResponse obj)
            {
                if (this != null)
                {
                    if (obj == null)
                        return 1;
                    var num = _result.CompareTo((object) obj._result, LanguagePrimitives.GenericComparer);
                    if (num < 0)
                        return num;
                    if (num > 0)
                        return num;
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(LanguagePrimitives.GenericComparer, _licenceInfo, obj._licenceInfo);
                }

                if (obj != null)
                    return -1;
                return 0;
            }

            public int CompareTo(object obj)
            {
                // Casts first, so an argument of another type throws InvalidCastException.
                return CompareTo((LicenceServerResponse)obj);
            }

            public int CompareTo(object obj, IComparer comp)
            {
                var obj2 = (LicenceServerResponse)obj;
                if (this != null)
                {
                    if (obj != null)
                    {
                        var num = _result.CompareTo(obj2._result, comp);
                        if (num < 0)
                            return num;
                        if (num > 0)
                            return num;
                        return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, _licenceInfo, obj2._licenceInfo);
                    }

                    return 1;
                }

                if (obj != null)
                    return -1;
                return 0;
            }

            /// <summary>
            /// Mixes the licenceInfo hash into 0 first, then the result hash into that. Each step
            /// adds the previous value shifted left by 6 and right by 2, plus a fixed constant, so
            /// which field holds which value affects the hash.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                if (this != null)
                {
                    int hash      = 0;
                    hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _licenceInfo) + ((hash << 6) + (hash >> 2)));
                    hash = -1640531527 + (_result.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                    return hash;
                }

                return 0;
            }

            public sealed override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    if (obj is LicenceServerResponse y)
                    {
                        if (_result.Equals(y._result, comp))
                            return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp,
                                _licenceInfo, y._licenceInfo);
                        return false;
                    }

                    return false;
                }

                return obj == null;
            }

            /// <summary>
            /// licenceInfo is compared with F# structural equality, so two None values count as
            /// equal.
            /// </summary>
            public bool Equals(LicenceServerResponse obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        if (_result.Equals(obj._result))
                            return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(_licenceInfo, obj._licenceInfo);
                        return false;
                    }

                    return false;
                }

                return obj == null;
            }

            public sealed override bool Equals(object obj)
            {
                if (obj is LicenceServerResponse y) return Equals(y);
                return false;
            }
        }

        /// <summary>
        /// Record returned by createActivator, holding the two functions callers use to activate
        /// with a six-part code and to deactivate the last accepted one. The state they share lives
        /// in their closures, not in this record.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.RecordType)]
        [Serializable]
        public sealed class Activator
        {
            /// <summary>
            /// Given a code, returns a cold async that performs one activation attempt.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ViewModel.ActivationResult>> _attemptActivation;

            /// <summary>
            /// Given unit, returns a cold async that deactivates the registration stored in the
            /// shared cell.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>> _attemptDeactivation;

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ViewModel.ActivationResult>> attemptActivation => _attemptActivation;

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>> attemptDeactivation => _attemptDeactivation;

            public Activator(FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ViewModel.ActivationResult>> attemptActivation,
                             FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ViewModel.DeactivationFailure>>> attemptDeactivation)
            {
                _attemptActivation    = attemptActivation;
                _attemptDeactivation = attemptDeactivation;
            }

            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Activator, string>>(
                    new PrintfFormat<FSharpFunc<Activator, string>, Unit, string, string, Activator>(
                        "%+A")).Invoke(this);
            }
        }
        /// <summary>
        /// Entry point. It calls getMachineId once, passes the result through ud, creates the empty
        /// shared cell, and builds both closures over them. The resulting id stays fixed for the
        /// life of the Activator, while getProxy is called again on every request. Separate
        /// Activators have separate cells, so a deactivation only knows about activations made
        /// through the same instance.
        /// </summary>
        public static Activator createActivator(FSharpFunc<Unit, string> getMachineId, FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy)
        {
            var  unuiqueId                    = ud(getMachineId.Invoke(null));
            // Starts empty (None), so deactivation gives Unknown until an activation through this
            // Activator succeeds.
            var  currentActivationCodeAndDeviceId = new FSharpRef<FSharpOption<Tuple<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, string>>>(null);
            // Both closures receive the same cell, which is how a successful activation becomes
            // visible to a later deactivation.
            return new Activator(new AttemptActivation(getProxy, unuiqueId, currentActivationCodeAndDeviceId), new AttemptDeactivation(getProxy, currentActivationCodeAndDeviceId));
        }
    }
}
