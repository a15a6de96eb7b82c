/*
 * Support types for the JSON writers: a disposable scope handle that runs its closing callback on
 * Dispose, a holder whose JSON text a writer fills in when it finishes (or that is built from a
 * node in minified form), and a writer subclass fixed to minified output.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static ElvoRio.BFPublicEnums;

namespace ElvoRio {
	public class BFJSONWriterAutoClose : IDisposable {

		private readonly IBFJSONWriter OwnerWriter;
		private readonly string Name = "";
		private readonly BFDelegates.DelegateEmpty MethodEnd;
		private bool IsDisposed = false;

		internal BFJSONWriterAutoClose(IBFJSONWriter ownerWriter, string name, BFDelegates.DelegateEmpty methodEnd) {
			OwnerWriter = ownerWriter;
			Name = name;
			MethodEnd = methodEnd;
		}

		public void Dispose() {
			// A second Dispose throws with the scope name instead of closing twice; the flag is
			// set only after the callback has returned.
			if (IsDisposed) { throw new Exception("JSONWriter Already Disposed: " + Name); }
			MethodEnd?.Invoke();
			IsDisposed = true;
		}

	}

	public class BFJSONWriterOut {

		public static BFJSONWriterOut FromJsonNode(BFJsonNode json) {
			return new BFJSONWriterOut() {
				JSON = json.ToString(Formatting.None)
			};
		}

        [Obsolete("Use the .JSON property instead.", true)]
		public override string ToString() {
			return JSON;
		}

		public string JSON { get; internal set; } = "";

	}

	public class BFJSONWriterToJObject : BFJSONWriter {

		private readonly JObject Container = new JObject();

		public BFJSONWriterToJObject(out BFJSONWriterOut outJSON) : base(BFJSONWriterFormattingEnum.Minified, out outJSON) {
		}

	}
}
