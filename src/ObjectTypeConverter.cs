using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Markup;

/// <summary>
/// Turns one XAML type name into a Type through the context's IXamlTypeResolver.
/// </summary>
internal sealed class ObjectTypeConverter : TypeConverter
{
	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		return sourceType == typeof(string);
	}
	public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		string name = value as string;
		if (name == null || context == null)
		{
			return base.ConvertFrom(context, culture, value);
		}
		return new TypeExtension(name).ProvideValue(context);
	}
}
