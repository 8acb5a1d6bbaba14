using System;

namespace MWSClientCsRuntime
{
	/// <summary>
	/// Abstraction of all MWS request types.
	/// </summary>
	/// <remarks>Normal consumers of this API should not use these type definitions.
	/// </remarks>
	public interface IMwsRequestType<Response> where Response: IMwsObject
	{
		/// <summary>
		/// Turns a transport or parse exception into an MwsException for this operation, so callers
		/// only need to handle one exception type.
		/// </summary>
		MwsException WrapException(Exception e);

		string OperationName { get; }

		Type ResponseClass { get; }

		string ServicePath { get; }

		/// <summary>
		/// Puts the response header metadata onto the response object after it has been read. The
		/// reader itself has no access to the HTTP headers.
		/// </summary>
		void SetResponseHeaderMetadata(IMwsObject response, MwsResponseHeaderMetadata rhmd);
	}
}
