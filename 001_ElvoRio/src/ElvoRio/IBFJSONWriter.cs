namespace ElvoRio
{
	/// <summary>
	/// A JSON writer whose sections are closed by disposing what the Start...NeedDispose methods
	/// return.
	/// </summary>
	public interface IBFJSONWriter
	{
		bool HasContent { get; }
		bool IsDisposed { get; }
		BFJSONWriterAutoClose StartObjectNeedDispose();
		BFJSONWriterAutoClose StartPropertyNeedDispose(string name);
		BFJSONWriterAutoClose StartPropertyArrayNeedDispose(string name);
		BFJSONWriterAutoClose StartArrayNeedDispose();
	}
}
