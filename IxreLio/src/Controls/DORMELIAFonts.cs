using System;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.InteropServices;
using IxreLio.Properties;

namespace IxreLio.Controls;

public static class DORMELIAFonts
{
    public enum DORMELIAFont
    {
        GolosTextRegular,
        GolosTextMedium,
        GolosTextDemiBold,

        END
    }

    /// <summary>
    /// Indexed by DORMELIAFont, so names must stay in enum order; END sets the length.
    /// </summary>
    private static readonly string[] _fontNames = new string[(int)DORMELIAFont.END]
    {
        "Golos Text",
        "Golos Text Medium",
        "Golos Text DemiBold"
    };

    private static PrivateFontCollection _private_fonts = new PrivateFontCollection();

    /// <summary>
    /// Mono's GDI+ measures no text in a private collection's family, so under Mono each font is
    /// also added to the machine's font configuration and its family is taken from there by name.
    /// </summary>
    private static readonly bool _mono = Type.GetType("Mono.Runtime") != null;

    [DllImport("libfontconfig.so.1")]
    private static extern int FcConfigAppFontAddFile(IntPtr config, string file);

    private const int _Size15 = 15;
    private const int _Size14 = 14;
    private const int _Size12 = 12;
    private const int _Size16 = 16;
    private const int _Size17 = 17;
    private const int _Size32 = 32;
    private const int _Size10 = 10;

    public static Font TitleBar => Bold14;
    public static Font Reg32 => Get(DORMELIAFont.GolosTextRegular, _Size32, FontStyle.Regular);
    public static Font Bold32 => Get(DORMELIAFont.GolosTextRegular, _Size32, FontStyle.Bold);
    public static Font Reg17 => Get(DORMELIAFont.GolosTextRegular, _Size17, FontStyle.Regular);
    public static Font Bold17 => Get(DORMELIAFont.GolosTextRegular, _Size17, FontStyle.Bold);
    public static Font Reg16 => Get(DORMELIAFont.GolosTextRegular, _Size16, FontStyle.Regular);
    public static Font Bold16 => Get(DORMELIAFont.GolosTextRegular, _Size16, FontStyle.Bold);
    public static Font Reg15 => Get(DORMELIAFont.GolosTextRegular, _Size15, FontStyle.Regular);
    public static Font Bold15 => Get(DORMELIAFont.GolosTextRegular, _Size15, FontStyle.Bold);
    public static Font Reg14 => Get(DORMELIAFont.GolosTextRegular, _Size14, FontStyle.Regular);
    public static Font Bold14 => Get(DORMELIAFont.GolosTextRegular, _Size14, FontStyle.Bold);
    public static Font Reg12 => Get(DORMELIAFont.GolosTextRegular, _Size12, FontStyle.Regular);
    public static Font Bold12 => Get(DORMELIAFont.GolosTextRegular, _Size12, FontStyle.Bold);
    public static Font Reg12Underline => Get(DORMELIAFont.GolosTextRegular, _Size12, FontStyle.Underline);

    public static Font Reg10 => Get(DORMELIAFont.GolosTextRegular, _Size10, FontStyle.Regular);
    public static Font Bold10 => Get(DORMELIAFont.GolosTextRegular, _Size10, FontStyle.Bold);

    private static void LoadFont(byte[] fontBytes)
    {
        // Load the font file directly from bytes
        GCHandle pinnedArray = GCHandle.Alloc(fontBytes, GCHandleType.Pinned);
        // Pinning stops the GC from moving or freeing the array while the collection reads the
        // font through the raw pointer, which it does for as long as the font is used; the pin is
        // released only if loading throws.
        IntPtr fontPtr = pinnedArray.AddrOfPinnedObject();

        try
        {
            _private_fonts.AddMemoryFont(fontPtr, fontBytes.Length);
        }
        catch
        {
            pinnedArray.Free();
            throw;
        }

        if (_mono)
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DORMELIA-font-" + fontBytes.Length + ".ttf");
            System.IO.File.WriteAllBytes(file, fontBytes);
            FcConfigAppFontAddFile(IntPtr.Zero, file);
        }
    }

    public static void Load()
    {
        LoadFont(Resources.Golos_Text_Regular);
        LoadFont(Resources.Golos_Text_Medium);
        LoadFont(Resources.Golos_Text_DemiBold);
    }

    private static FontFamily GetFamily(string name)
    {
        // Exact, case-sensitive match; null when no loaded family has this name.
        FontFamily family = _private_fonts.Families.FirstOrDefault(x => x.Name == name);
        return _mono && family != null ? new FontFamily(name) : family;
    }

    private static Font Get(DORMELIAFont font, int size, FontStyle style)
    {
        // Throws until Load has added all three families, so Load must run before any font
        // property is read. A new enum member needs a matching name and resource.
        if (_private_fonts.Families.Length != (int)DORMELIAFont.END)
        {
            throw new Exception("Invalid font");
        }

        // Every property read builds a new Font that the caller owns. The size is in points.
        return new Font(GetFamily(_fontNames[(int)font]), size, style);
    }
}
