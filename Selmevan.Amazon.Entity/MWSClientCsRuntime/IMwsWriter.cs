using System.Collections.Generic;
using System.Collections;
using System;
using System.Xml;

namespace MWSClientCsRuntime
{

	/// <summary>
	/// Abstraction of how to export an IMwsObject to its XML form.
	/// </summary>
	public interface IMwsWriter
	{
		/// <summary>
		/// Write an XML opening tag with the supplied name.
		/// </summary>
		/// <param name="name"></param>
		void BeginObject(String name);
    
		/// <summary>
		/// Ends the writer. Anything written after this call is not part of the output.
		/// </summary>
		void close();

		/// <summary>
		/// Write an XML closing tag with the supplied name.
		/// </summary>
		/// <param name="name"></param>
		void EndObject(String name);
    
		/// <summary>
		/// Write a simple XML element with the given name and value.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		void Write(String name, Object value);
    
		/// <summary>
		/// Write the supplied value as an XML attribute with the given name.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		void WriteAttribute(String name, Object value);

		/// <summary>
		/// DANGEROUS: If a XML Document type writer all objects are outputed to
		/// document rather than stream and the document can explode!
		///
		/// Writes value and is named name (just like a call would if name had been specified in an array parameter).
		/// The second method allows the actual object type to be the most derived, so use
		/// this method for writing instead of using a generic <code>write()</code>.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		void WriteList<T>(String name, ICollection<T> list);

		/// <summary>
		/// Writes value and is named name (just like a call would if name had been specified in an array parameter).
		/// The second method allows the actual object type to be the most derived, so use
		/// this method for writing instead of using a generic <code>write()</code>.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		void WriteList<T>(String name, String memberName, ICollection<T> list);
    
		/// <summary>
		/// Write the supplied value value as an unnamed type. Old method
		/// for specifying a list of values. 
		/// </summary>
		/// <param name="value"></param>
		void WriteValue(Object value);

		/// <summary>
		/// Writes a nested MWS object as an element named name in the given namespace, letting that
		/// object write its own fragment.
		/// </summary>
		void Write(string namespc, string name, IMwsObject mwsObject);
		/// <summary>
		/// Writes raw XML elements unchanged, the counterpart of IMwsReader.ReadAny. Together they
		/// let unknown content survive a read and a write.
		/// </summary>
		void WriteAny(ICollection<XmlElement> elements);
	}
}
