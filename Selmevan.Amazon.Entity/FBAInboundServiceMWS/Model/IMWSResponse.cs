using MWSClientCsRuntime;

namespace FBAInboundServiceMWS.Model
{
	/// <summary>
	/// Abstraction of all MWS operation responses.
	/// </summary>
	/// <remarks>Normal consumers of this API should not use these type definitions.
	/// <para>Each operation defines a matching concrete response type.
	/// For example, the <code>SubmitFeed</code> operation returns
	/// <code>SubmitFeedResponse</code> instances, each of which
	/// contains zero or one <code>SubmitFeedResult</code>
	/// elements  and an <code>ResponseMetadata</code>.</para>
	/// </remarks> 
	public interface IMWSResponse : IMwsObject 
	{

		/// <summary>
		/// Gets and sets the ResponseHeaderMetadata property.
		/// </summary>
		ResponseHeaderMetadata ResponseHeaderMetadata {get; set;}

	}

}
