/*
 * Marker attribute with no members, applicable only to fields and properties.
 */
using System;

namespace Extras
{
	[AttributeUsage(
		AttributeTargets.Field | 
		AttributeTargets.Property)]
	public class SerializationIgnoreAttribute : Attribute
	{
	}

}
