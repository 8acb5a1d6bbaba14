namespace MWSClientCsRuntime
{
	/// <summary>
	/// Abstraction of all MWS calls.
	/// </summary>
	public interface IMwsCall : IMwsWriter
	{

		/**
		 * Invokes this call and returns an interator over the result.
		 * This method is stateful and so subsequent invocation returns
		 * unpredictable results.
		 *
		 * @return an iterator over the returned object.
		 */
		IMwsReader invoke();

		/**
		 * For those operations that allow access to the raw header fields, provides
		 * access to the returned header fields.
		 *
		 * @return an object providing access to details included in the result's
		 *          &lt;ResponseMetadata&gt; element.
		 */
		MwsResponseHeaderMetadata GetResponseMetadataHeader();
	}

}
