/*
 * Declares an empty marker attribute that can be placed only on properties.
 */
using System;

namespace ZALNOLOR.Models
{
    [AttributeUsage(AttributeTargets.Property)]
	public class PreloadAttribute : Attribute
	{

	}
}
