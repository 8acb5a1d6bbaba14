using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace MWSClientCsRuntime
{
	/// <summary>
	/// Abstraction of how to build an IMwsObject from the XML entities.
	/// </summary>
	public interface IMwsReader
	{

		/**
		 * Read the value of the specified attribute and convert it to type.
		 * <p>If the attribute is not present the return value is undetermined
		 * per XSD rules (sec 3.3.1).
		 *
		 * @param name the name of the attribute to read.
		 * @return the value of the attribute converted to type.
		 * @exception XmlReadException if the attribute cannot be converted
		 * to the specified type.
		 */
		T ReadAttribute<T>(string name);

		/**
		 * Read the value of this, the current element (that is, the element
		 * that just started), and convert it to type.
		 *
		 * @return the current element's value convert to type.
		 * @exception XmlReadException if the current element is not a simple type.
		 */
		T ReadValue<T>();

		/**
		 * Read the value of the child element (that is, the element that starts
		 * right after the current one) and convert it to type.
		 *
		 * @param name the name of the child element to read.
		 * @return the child element's value convert to type or null if
		 * the child element is not present in the XML.
		 * @exception XmlReadException if the child element is not a simple type.
		 */
		T Read<T>(string name);    

		/**
		 * Read a list of values from the child element that is a list and
		 * convert the values in the list to type.
		 *
		 * @param the type to which to convert the list members.
		 * @param name the name of the child element that has the list.
		 * @return the list with the list read from the child element with each
		 * member converted to type.
		 * @exception XmlReadException if the child element is not a list or if any
		 * of the list's members cannot be converted to the specified type.
		 */
		System.Collections.Generic.List<T> ReadList<T>(String memberName);

		/// <summary>
		/// Overload for lists wrapped in a named child element, where each item is a memberName
		/// element inside it. The single-argument form reads the member elements directly under the
		/// current element.
		/// </summary>
		System.Collections.Generic.List<T> ReadList<T>(String name, String memberName);

		/// <summary>
		/// Returns the child elements as raw XmlElement nodes, for content that has no typed model.
		/// This keeps unknown elements available instead of dropping them.
		/// </summary>
		System.Collections.Generic.List<XmlElement> ReadAny();
	}

}
