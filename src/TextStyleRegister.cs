/*
 * Defines the text style record and registers the named styles that TextStyle applies by id. Each
 * style points at a font through the font register's RegisterId, so the font entries must keep
 * those ids.
 */
using System;
using VeerRegister;

/// <summary>
/// Holds the font id, size and line spacing of one style, and passes the register id to the base
/// type.
/// </summary>
public class TextStyleInfo : VeerRegisteredTypeBase
{
    public string FontId;
    public int FontSize;
    public float LineSpace;

    public TextStyleInfo(string registerId, string fontId, int fontSize, float lineSpace) : base(registerId)
    {
        FontId = fontId;
        FontSize = fontSize;
        LineSpace = lineSpace;
    }
}

/// <summary>
/// Styles are looked up by their lowercase string id; for example "body2" gives the Medium font
/// entry at size 24.
/// </summary>
[VeerRegisterTag]
public class TextStyleRegister : VeerTypedRegister<TextStyleInfo>
{
	/// <summary>
	/// Reports TextStyleInfo as the type this register holds.
	/// </summary>
	public static System.Type GetGenericType()
	{
		return typeof(TextStyleInfo);
	}

	//注册文本样式

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_DISPLAYXL = new TextStyleInfo("displayxl", FontRegister.AvenirLTStd_Medium.RegisterId, 64, 1f);

	/// <summary>
	/// Reading FontRegister fields here makes C# run FontRegister's static initializers first, so
	/// each RegisterId is already set.
	/// </summary>
	[VeerRegisterTag]
	public static TextStyleInfo STYLE_DISPLAY = new TextStyleInfo("display", FontRegister.AvenirLTStd_Heavy.RegisterId, 40, 1f);

	/// <summary>
	/// Headline and title use the same font and size and differ only by id.
	/// </summary>
	[VeerRegisterTag]
	public static TextStyleInfo STYLE_HEADLINE = new TextStyleInfo("headline", FontRegister.AvenirLTStd_Heavy.RegisterId, 36, 1f);

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_SUBHEADING = new TextStyleInfo("subheading", FontRegister.AvenirLTStd_Medium.RegisterId, 28, 1f);

	/// <summary>
	/// Same size as subheading, but with the Heavy font entry.
	/// </summary>
	[VeerRegisterTag]
	public static TextStyleInfo STYLE_SUBHEADING2 = new TextStyleInfo("subheading2", FontRegister.AvenirLTStd_Heavy.RegisterId, 28, 1f);

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_TITLE = new TextStyleInfo("title", FontRegister.AvenirLTStd_Heavy.RegisterId, 36, 1f);

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_TITLE_MEDIUM = new TextStyleInfo("titlemedium", FontRegister.AvenirLTStd_Heavy.RegisterId, 32, 1f);

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_TITLE_SMALL = new TextStyleInfo("titlesmall", FontRegister.AvenirLTStd_Heavy.RegisterId, 28, 1f);

	/// <summary>
	/// Body shares font and size with subheading as well; every style in this register uses line
	/// space 1.
	/// </summary>
	[VeerRegisterTag]
	public static TextStyleInfo STYLE_BODY = new TextStyleInfo("body", FontRegister.AvenirLTStd_Medium.RegisterId, 28, 1f);

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_BODY2 = new TextStyleInfo("body2", FontRegister.AvenirLTStd_Medium.RegisterId, 24, 1f);

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_CONTEXTAL = new TextStyleInfo("contextal", FontRegister.AvenirLTStd_Roman.RegisterId, 28, 1f);

	/// <summary>
	/// The caption family keeps size 20 and changes only the font: Roman for caption, Medium for
	/// caption1 and Heavy for caption2.
	/// </summary>
	[VeerRegisterTag]
	public static TextStyleInfo STYLE_CAPTION = new TextStyleInfo("caption", FontRegister.AvenirLTStd_Roman.RegisterId, 20, 1f);

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_CAPTION1 = new TextStyleInfo("caption1", FontRegister.AvenirLTStd_Medium.RegisterId, 20, 1f);

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_CAPTION2 = new TextStyleInfo("caption2", FontRegister.AvenirLTStd_Heavy.RegisterId, 20, 1f);

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_TINY = new TextStyleInfo("tiny", FontRegister.AvenirLTStd_Roman.RegisterId, 16, 1f);

	/// <summary>
	/// Button sizes step down by 4, from 32 to 28 to 24.
	/// </summary>
	[VeerRegisterTag]
	public static TextStyleInfo STYLE_BUTTON_LARGE = new TextStyleInfo("buttonlarge", FontRegister.AvenirLTStd_Heavy.RegisterId, 32, 1f);

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_BUTTON_MEDIUM = new TextStyleInfo("buttonmedium", FontRegister.AvenirLTStd_Heavy.RegisterId, 28, 1f);

	[VeerRegisterTag]
	public static TextStyleInfo STYLE_BUTTON_SMALL = new TextStyleInfo("buttonsmall", FontRegister.AvenirLTStd_Heavy.RegisterId, 24, 1f);

	/// <summary>
	/// Same font and size as buttonsmall.
	/// </summary>
	[VeerRegisterTag]
	public static TextStyleInfo STYLE_LABEL_1 = new TextStyleInfo("label1", FontRegister.AvenirLTStd_Heavy.RegisterId, 24, 1f);
}
