using System.Linq;

namespace MWSClientCsRuntime
{
	/// <summary>
	/// Abstraction of all objects that can be used with MWS calls.
	/// </summary>
	public interface IMwsObject
	{
		/**
		 * Read an instance of this object from the reader.
		 *
		 * @param r
		 */
		void ReadFragmentFrom(IMwsReader r);

		/**
		 * For serializing to DOM or JSON.
		 *
		 * @return XML string representation of this MwsResponse object.
		 */
		string ToXML();

		/**
		 * Used for serializing to request DTO string.
		 */
		string ToXMLFragment();

		/**
		 * Write this object to the supplied writer.
		 *
		 * @param w writer for serializing this object.
		 */
		void WriteFragmentTo(IMwsWriter w);

		/**
		 * Write this object to the supplied writer.
		 *
		 * @param w writer for serializing this object.
		 */
		void WriteTo(IMwsWriter w);
	}
}
