/*
 * Registers the font entries that the text styles refer to, each with an id and a path under
 * Fonts.
 */
using VeerRegister;

[VeerRegisterTag]
public class FontRegister : VeerTypedRegister<FontInfo>
{
	/// <summary>
	/// Reports FontInfo as the type this register holds.
	/// </summary>
	public static System.Type GetGenericType()
	{
		return typeof(FontInfo);
	}

	//注册所有字体
	[VeerRegisterTag]
	public static FontInfo AvenirLTStd_Medium = new FontInfo("AvenirLTStd-Medium", "Fonts/AvenirLTStd-Medium");

	[VeerRegisterTag]
	public static FontInfo AvenirLTStd_Heavy = new FontInfo("AvenirLTStd-Heavy", "Fonts/AvenirLTStd-Heavy");

	[VeerRegisterTag]
	public static FontInfo AvenirLTStd_Roman = new FontInfo("AvenirLTStd-Roman", "Fonts/AvenirLTStd-Roman");
}
