/*
 * Static helpers that read and write blend state on a material that uses a standard-style shader.
 * GetBlendType maps a source and destination blend factor pair back to a named BlendType.
 * UpdateBlendType goes the other way: it writes the factor pair and, optionally, the _ZWrite value
 * and the alpha keywords. It returns a queue name for the caller to apply, since it never sets the
 * render queue itself. Cutout and Dither share the One/Zero pair with Opaque, so reading them back
 * only works if their keyword was set earlier by UpdateBlendType. The remaining helpers toggle
 * color-blend keywords and switch _ZTest between Always, which counts as overlay, and LessEqual.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// wrapper class for quick access to common values on standard shader
/// </summary>
public static class ExtendedMaterial
{
    /// <summary>
    /// A null or empty name falls back to the standard property name, so callers can pass null to
    /// target the usual shader property.
    /// </summary>
    public static string GetSrcBlendName(string name)
    {
        return string.IsNullOrEmpty(name) ? "_SrcBlend" : name;
    }

    public static string GetDstBlendName(string name)
    {
        return string.IsNullOrEmpty(name) ? "_DstBlend" : name;
    }

    #region Blend Type

    public static BlendType GetBlendType(Material material, BlendMode src, BlendMode dst)
    {
        // One/Zero is shared by Opaque, Cutout and Dither, so keywords decide between them; the
        // cutoff keyword is checked first and wins if both are on.
        if (src == BlendMode.One && dst == BlendMode.Zero)
        {
            // check blendtype keyword for cutout/dither
            if (material.IsKeywordEnabled("ALPHACUTOFF_ON"))
                return BlendType.Cutout;

            if (material.IsKeywordEnabled("ALPHADITHER_ON"))
                return BlendType.Dither;

            return BlendType.Opaque;
        }
        if (src == BlendMode.SrcAlpha && dst == BlendMode.OneMinusSrcAlpha)
            return BlendType.StandardAlpha;

        if (src == BlendMode.One && dst == BlendMode.OneMinusSrcAlpha)
            return BlendType.PremultipliedAlpha;

        if (src == BlendMode.SrcAlpha && dst == BlendMode.One)
            return BlendType.StandardAdditive;

        if (src == BlendMode.One && dst == BlendMode.One)
            return BlendType.PremultipliedAdditive;

        if (src == BlendMode.OneMinusDstColor && dst == BlendMode.One)
            return BlendType.SoftAdditive;

        if (src == BlendMode.DstColor && dst == BlendMode.Zero)
            return BlendType.Multiplicative;

        if (src == BlendMode.DstColor && dst == BlendMode.SrcColor)
            return BlendType.DoubleMultiplicative;

        // Any pair not listed, such as DstColor/One, yields Custom.
        return BlendType.Custom;
    }
    /// <summary>
    /// For Custom, no switch case matches, so the src and dst arguments are written unchanged. The
    /// return value is "TransparentCutout" for Cutout and Dither, "" when dst is Zero, and
    /// "Transparent" otherwise. When updatesKeywords is false, every type except Cutout and Dither
    /// returns null.
    /// </summary>
    public static string UpdateBlendType(BlendType blendType, Material material, BlendMode src = BlendMode.One, BlendMode dst = BlendMode.Zero, string srcBlendName = null, string dstBlendName = null, bool updatesKeywords = true)
    {
        srcBlendName = GetSrcBlendName(srcBlendName);
        dstBlendName = GetDstBlendName(dstBlendName);

        // Null means no queue has been chosen yet; only the cutout group picks one inside the
        // switch.
        string defaultQueue = null;
        switch (blendType)
        {
            case BlendType.Opaque:
                src = BlendMode.One;
                dst = BlendMode.Zero;
                break;
            case BlendType.Cutout:
            case BlendType.Dither:
                defaultQueue = "TransparentCutout";
                src = BlendMode.One;
                dst = BlendMode.Zero;
                break;
            case BlendType.StandardAlpha:
                src = BlendMode.SrcAlpha;
                dst = BlendMode.OneMinusSrcAlpha;
                break;
            case BlendType.PremultipliedAlpha:
                src = BlendMode.One;
                dst = BlendMode.OneMinusSrcAlpha;
                break;
            case BlendType.StandardAdditive:
                src = BlendMode.SrcAlpha;
                dst = BlendMode.One;
                break;
            case BlendType.PremultipliedAdditive:
                src = BlendMode.One;
                dst = BlendMode.One;
                break;
            case BlendType.SoftAdditive:
                src = BlendMode.OneMinusDstColor;
                dst = BlendMode.One;
                break;
            case BlendType.Multiplicative:
                src = BlendMode.DstColor;
                dst = BlendMode.Zero;
                break;
            case BlendType.DoubleMultiplicative:
                src = BlendMode.DstColor;
                dst = BlendMode.SrcColor;
                break;
        }
        material.SetInt(srcBlendName, (int)src);
        material.SetInt(dstBlendName, (int)dst);

        if (updatesKeywords)
        {
            if (string.IsNullOrEmpty(defaultQueue))
            {
                // Example: Multiplicative (DstColor, Zero) gets "", _ZWrite 1 and no alpha
                // keyword, while DoubleMultiplicative (dst SrcColor) gets "Transparent" and
                // ALPHABLEND_ON.
                defaultQueue = dst == BlendMode.Zero ? string.Empty : "Transparent";
            }

            // All five keywords start false, so keywords left by a previous blend type are
            // disabled; at most one is switched on below.
            Dictionary<string, bool> keywords = new Dictionary<string, bool>()
                    {
                        {"ALPHABLEND_ON", false},
                        {"ALPHAPREMULT_ON", false},
                        {"ALPHAADDITIVE_ON",false},
                        {"ALPHACUTOFF_ON", false},
                        {"ALPHADITHER_ON", false}
                    };
            if (defaultQueue != null)
            {
                switch (defaultQueue)
                {
                    case "":
                        // The HasProperty guard keeps shaders without a _ZWrite property from
                        // being written to.
                        if (material.HasProperty("_ZWrite"))
                            material.SetInt("_ZWrite", 1);
                        break;
                    case "TransparentCutout":
                        if (material.HasProperty("_ZWrite"))
                            material.SetInt("_ZWrite", 1);
                        if (blendType == BlendType.Dither)
                            keywords["ALPHADITHER_ON"] = true;
                        else
                            keywords["ALPHACUTOFF_ON"] = true;
                        break;
                    case "Transparent":
                        if (material.HasProperty("_ZWrite"))
                            material.SetInt("_ZWrite", 0);
                        // Premultiplied types get ALPHAPREMULT_ON and the standard and soft
                        // additive types get ALPHAADDITIVE_ON. StandardAlpha, DoubleMultiplicative
                        // and a Custom pair with a nonzero dst all fall to ALPHABLEND_ON.
                        if (blendType == BlendType.PremultipliedAlpha || blendType == BlendType.PremultipliedAdditive)
                            keywords["ALPHAPREMULT_ON"] = true;
                        else if (blendType == BlendType.StandardAdditive || blendType == BlendType.SoftAdditive)
                            keywords["ALPHAADDITIVE_ON"] = true;
                        else
                            keywords["ALPHABLEND_ON"] = true;
                        break;
                }
            }
            // Each of the five keywords is applied explicitly, enabled or disabled, so the
            // material ends with exactly the chosen set.
            foreach (string key in keywords.Keys)
            {
                bool e = keywords[key];
                if (e)
                    material.EnableKeyword(key);
                else
                    material.DisableKeyword(key);
            }
        }
        return defaultQueue;
    }

    public enum BlendType
    {
        Opaque, Cutout, Dither, StandardAlpha, PremultipliedAlpha, StandardAdditive, PremultipliedAdditive, SoftAdditive, Multiplicative, DoubleMultiplicative, Custom
    }
    #endregion

    public enum ColorBlend
    {
        Multiply, Screen, Overlay
    }

    /// <summary>
    /// Screen is checked first, so a material with both keywords reports Screen.
    /// </summary>
    public static ColorBlend GetColorBlend(Material material)
    {
        if (material.IsKeywordEnabled("COLORSCREEN_ON"))
            return ColorBlend.Screen;

        if (material.IsKeywordEnabled("COLOROVERLAY_ON"))
            return ColorBlend.Overlay;

        return ColorBlend.Multiply;
    }

    public static void UpdateColorBlend(ColorBlend colorBlend, Material material)
    {
        switch (colorBlend)
        {
            // Multiply and any unlisted value land here and turn both keywords off.
            default:
                material.DisableKeyword("COLORSCREEN_ON");
                material.DisableKeyword("COLOROVERLAY_ON");
                break;
            case ColorBlend.Screen:
                material.EnableKeyword("COLORSCREEN_ON");
                material.DisableKeyword("COLOROVERLAY_ON");
                break;
            case ColorBlend.Overlay:
                material.DisableKeyword("COLORSCREEN_ON");
                material.EnableKeyword("COLOROVERLAY_ON");
                break;
        }
    }
    public static CompareFunction GetZTest(Material material)
    {
        return (CompareFunction)material.GetInt("_ZTest");
    }
    public static void SetZTest(CompareFunction zTest, Material material)
    {
        material.SetInt("_ZTest", (int)zTest);
    }
    /// <summary>
    /// Overlay means the depth test always passes, so the material draws regardless of what is in
    /// front of it.
    /// </summary>
    public static bool IsOverlay(Material material)
    {
        return GetZTest(material) == CompareFunction.Always;
    }
    public static void SetOverlay(bool enabled, Material material)
    {
        // Turning overlay off writes LessEqual rather than restoring whatever _ZTest held before.
        CompareFunction zTest = enabled ? CompareFunction.Always : CompareFunction.LessEqual;
        SetZTest(zTest, material);
    }
}
