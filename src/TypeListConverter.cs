/*
 * Converts a string of several type names into a Type array, resolving each name through one
 * shared ObjectTypeConverter once a descriptor context is available.
 */
using System;
using System.ComponentModel;
using System.Globalization;

internal sealed class TypeListConverter: TypeConverter
{
	static readonly ObjectTypeConverter typeConverter = new ObjectTypeConverter();
	
	public TypeListConverter() {}
	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		return sourceType == typeof(string);
	}
	public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		string text = (string)value;
		if (context != null)
		{
			// Each name is converted in order using TypeCatalog's culture, not the one passed in,
			// so types[i] matches names[i].
			string[] names = TypeNameSplitter.Split(text);
			Type[] types = new Type[names.Length];
			for (var i = 0; i < names.Length; i++)
			{
				types[i] = (Type)typeConverter.ConvertFrom(context, TypeCatalog.GetCulture(), names[i]);
			}
			
			return types;
		}
		return base.ConvertFrom(context, culture, value);
	}
}
