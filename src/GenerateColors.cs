/*
 * Fills a Texture2D with a hue-by-brightness chart. Each column takes a fully saturated hue, each
 * row a target brightness, and each pixel gets that hue brought to that brightness. GenerateHB
 * must run first, because it sizes the hues and brightnesses arrays from the texture's width and
 * height, and every Generate method indexes them. The four Generate methods are alternatives: they
 * differ in how brightness is measured (a weighted channel sum or sRGB luma) and how the color is
 * found (stepwise filling, direct scaling or bisection). Each writes every pixel and ends with
 * texture.Apply.
 */
using System;
using UnityEngine;

public class GenerateColors : MonoBehaviour
{
    /// <summary>
    /// Luma weights for red, green and blue used by gray_gamma; the three sum to 1, so white has
    /// linear luma 1.
    /// </summary>
    const float rY = 0.212655f;
    const float gY = 0.715158f;
    const float bY = 0.072187f;

    public Texture2D texture;
    float[] hues;
    float[] brightnesses;

    [HideInInspector]
    public float adjustment;
    /// <summary>
    /// Per-channel weights for the Brightness overloads; null until AdjustBrightness runs, so
    /// GenerateByPixel and GenerateByLinearIteration call it first.
    /// </summary>
    float[] adjustedBrightness;

    void Start()
    {
    }

    public void GenerateHB()
    {
        hues = new float[texture.width];
        for(int i=0; i<hues.Length; i++)
        {
            // Hue runs from 0 up to (width-1)/width, so the last column stops short of 1, which
            // HSV would map back to red.
            hues[i] = Hue(i);
        }

        brightnesses = new float[texture.height];
        for(int i=0; i<brightnesses.Length; i++)
        {
            // Targets spread evenly from 0 at row 0 to 3 at the last row; with a height of 4 they
            // are 0, 1, 2 and 3.
            brightnesses[i] = Mathf.Lerp(0f, 3f, i / (brightnesses.Length - 1f));
        }
    }

    float Hue(float x)
    {
        return x / texture.width;
    }

    /// <summary>
    /// Maps row y into (0, 3] without reaching 0; with a height of 3, row 0 gives 0.75 and row 2
    /// gives 2.25.
    /// </summary>
    float Brightness(float y)
    {
        return 3f * (y + 1f) / (texture.height + 1);
    }

    void AdjustBrightness()
    {
        adjustedBrightness = new float[3];

        adjustedBrightness[0] = 0.35f;
        adjustedBrightness[1] = 0.587f;
        adjustedBrightness[2] = 0.25f;
        // The raw weights sum to 1.187, so after normalizing they are about 0.295, 0.495 and
        // 0.211.
        Normalize(ref adjustedBrightness);

        for (int i = 0; i < 3; ++i)
        {
            // At adjustment 1 each weight is tripled, at 0 each becomes 1; both ends and every
            // blend between sum to 3, so white always measures 3, the top of the brightnesses
            // range.
            adjustedBrightness[i] = Mathf.Lerp(adjustedBrightness[i] * 3f, 1f, 1f - adjustment);
        }

    }


    /// <summary>
    /// Generates texture by distributing 1 unit of color as white as possible
    /// and then as brightly as possible
    /// </summary>
    public void GenerateByPixel()
    {
        AdjustBrightness();

        const int iterations = 10;
        const int colorDim = 3;

        float[] colorFloats;
        Color color;
        float currentHue;
        float brightness;
        float scale;

        // Here y walks the columns (texture width) and picks the hue, and x walks the rows and
        // picks the target, so SetPixel receives (y, x) as column and row.
        for (float y = 0; y < texture.width; ++y)
        {
            for (float x = 0; x < texture.height; ++x)
            {
                colorFloats = new float[colorDim];
                currentHue = hues[(int)y];
                brightness = brightnesses[(int)x];

                color = Color.HSVToRGB(currentHue, 1f, 1f);
                float[] direction = ColorToFloats(color);
                Normalize(ref direction);

                // The pixel starts from black, so this is the target divided by the brightness of
                // one unit along the hue direction.
                scale = (brightness - Brightness(colorFloats)) / Brightness(direction);
                
                // Shrinks the first step so no channel passes 1.
                for (int i = 0; i < colorDim; ++i)
                {
                    if (direction[i]*scale > 1f)
                    { 
                        scale = 1f / direction[i];
                    }
                }
                
                int total = iterations;

                // Each pass adds the step, then aims the next step at channels still below 1; at
                // most 10 passes run. Trace with adjustment 0 (weights all 1), hue red, target 2:
                // scale 2 is clamped to 1, red fills; green and blue get direction 0.5 each and
                // scale 1, giving (1, 0.5, 0.5) at brightness 2; the next scale is 0 and the loop
                // ends.
                while (scale > 0f && total > 0)
                {
                    --total;

                    for (int i = 0; i < colorDim; ++i)
                    {
                        if(colorFloats[i] < 1f)
                        { 
                            colorFloats[i] += direction[i]*scale;
                            if(colorFloats[i] >= 1f)
                            {
                                colorFloats[i] = 1f;
                                // -1 marks a full channel: Normalize and Brightness(float[]) skip
                                // non-positive entries, and the < 1 test keeps the channel fixed.
                                direction[i] = -1f;
                            }
                            else
                            {
                                // The channel's remaining headroom becomes its next share, so
                                // channels that had none of the hue start filling toward white.
                                direction[i] = 1f - colorFloats[i];
                            }
                        }
                    }

                    // False once every channel is marked full, i.e. the pixel is white, which ends
                    // the loop.
                    if(Normalize(ref direction))
                    { 
                        scale = (brightness - Brightness(colorFloats)) / Brightness(direction);
                        for (int i = 0; i < colorDim; ++i)
                        {
                            // Only channels still receiving color can limit the step; a -1 marker
                            // would give a negative limit.
                            if (direction[i] > 0f && direction[i] * scale > 1f)
                            { 
                                scale = 1f / direction[i];
                            }
                        }
                    }
                    else
                    {
                        scale = 0f;
                    }
                }
                
                //color texture
                texture.SetPixel((int)y, (int)x, new Color(colorFloats[0], colorFloats[1], colorFloats[2]));
            }
        }

        texture.Apply();
    }

    /*
     * This method distributes and calculates gamma corrected color hues and brightnesses
     */
    public void GenerateByGamma()
    {
        for(float x=0; x < texture.width; ++x)
        {
            for(float y=0; y<texture.height; ++y)
            {
                VirtualColor color = new VirtualColor();
                float hue = hues[(int)x];
                Color rgb = Color.HSVToRGB(hue, 1f, 1f);
                VirtualColor virtualColor = (VirtualColor)rgb;
                // Divided by 3 so the target lies between 0 and 1, the range of GammaBrightness.
                float brightness = brightnesses[(int)y] / 3f;
                bool overflow = false;

                virtualColor.Scale(brightness / GammaBrightness((Color)virtualColor));
                // If a channel would pass 1, the color is shrunk so its largest channel is 1, and
                // the pixel is flagged as still too dark.
                if(virtualColor.max > 1f)
                {
                    virtualColor.Scale(1f / virtualColor.max);
                    overflow = true;
                }

                color.Add(virtualColor);

                if (overflow)
                {
                    virtualColor = color.negative;

                    // Mixing with white by a fraction t in linear light raises linear luma by t
                    // times the gap to white's luma, so InverseLerp gives the t that reaches the
                    // linearized target; e.g. current 0.2, white 1, target 0.6 gives 0.5.
                    float sub = Mathf.InverseLerp(gray_gamma(color), gray_gamma((VirtualColor)Color.white), inv_gam_sRGB(brightness));

                    for (int i = 0; i < 3; ++i)
                    {
                        // Each channel is decoded to linear, moved toward 1 by sub, then encoded
                        // back to sRGB.
                        color[i] = gam_sRGB(Mathf.Lerp(inv_gam_sRGB(color[i]), 1f, sub));
                    }
                }

                //color texture
                texture.SetPixel((int)x, (int)y, (Color)color);
            }
        }

        texture.Apply();
    }

    /// <summary>
    ///  Iterates through ever smaller ranges to find the linear color to the desired brightness
    /// does not take gamma into account
    /// </summary>
    public void GenerateByLinearIteration()
    {
        AdjustBrightness();

        for(float x=0; x<texture.width; ++x)
        {
            for(float y=0; y < texture.height; ++y)
            {
                VirtualColor color = new VirtualColor();

                float hue = hues[(int)x];
                Color rgb = Color.HSVToRGB(hue, 1f, 1f);
  
                float brightness = brightnesses[(int)y];

                // Colors darker than the full hue lie between black and the hue, brighter ones
                // between the hue and white, so the hue's own brightness picks the search segment.
                if(Brightness(rgb) > brightness)
                {
                    color = (VirtualColor) FindByIteration(Color.black, rgb, brightness, Brightness);
                }
                else
                {
                    color = (VirtualColor)FindByIteration(rgb, Color.white, brightness, Brightness);
                }

                texture.SetPixel((int)x, (int)y,(Color)color);
            }
        }

        texture.Apply();
    }

    /// <summary>
    /// Iterates through ever smaller ranges to find the gamma corrected color to the desired brightness
    /// </summary>
    public void GenerateByGammaIteration()
    {
        for (float x = 0; x < texture.width; ++x)
        {
            for (float y = 0; y < texture.height; ++y)
            {
                VirtualColor color = new VirtualColor();
                float hue = hues[(int)x];
                Color rgb = Color.HSVToRGB(hue, 1f, 1f);

                // Divided by 3 to fall in the 0 to 1 range of GammaBrightness.
                float brightness = brightnesses[(int)y]/3f;

                if (GammaBrightness(rgb) > brightness)
                {
                    color = (VirtualColor)FindByIteration(Color.black, rgb, brightness, GammaBrightness);
                }
                else
                {
                    color = (VirtualColor)FindByIteration(rgb, Color.white, brightness, GammaBrightness);
                }

                texture.SetPixel((int)x, (int)y, (Color)color);
            }
        }
        texture.Apply();
    }

    /// <summary>
    /// Runs the first step of GenerateByPixel for hue column 9 and brightness row 3. It needs
    /// GenerateHB, adjustedBrightness from an earlier AdjustBrightness, and a texture at least 10
    /// wide and 4 high.
    /// </summary>
    public void Test()
    {
        float[] color = new float[3];

        float multiplier;

        float hueCheck = hues[9];

        float brightnessCheck = brightnesses[3];

        Color test = Color.HSVToRGB(hueCheck, 1f, 1f);

        float[] testRange = ColorToFloats(test);

        Normalize(ref testRange);

        multiplier = (brightnessCheck - Brightness(color)) / Brightness(testRange);

        for(int i=0; i<3; ++i)
        {
            color[i] += testRange[i] * multiplier;
        }
    }

    /// <summary>
    /// Divides each positive entry among the first three by their sum and leaves the rest; (2, -1,
    /// 2) becomes (0.5, -1, 0.5). Returns false, changing nothing, when no entry is positive.
    /// </summary>
    private bool Normalize(ref float[] vector)
    {
        float sum = 0f;
        for(int i=0; i<3; ++i)
        {
            if(vector[i] > 0f)
            { 
                sum += vector[i];
            }
        }
        for (int i = 0; i < 3; ++i)
        {
            if(vector[i] > 0f)
            { 
                vector[i] /= sum;
            }
        }
        
        return sum != 0;
    }
    
    private bool Normalize(VirtualColor color)
    {
        float sum = 0f;
        for (int i = 0; i < 3; ++i)
        {
            if (color[i] > 0f)
            {
                sum += color[i];
            }
        }
        for (int i = 0; i < 3; ++i)
        {
            if (color[i] > 0f)
            {
                color[i] /= sum;
            }
        }
        return sum != 0;
    }

    /// <summary>
    /// Skips non-positive entries so the -1 markers from GenerateByPixel add nothing.
    /// </summary>
    private float Brightness(float[] color)
    {
        float value = 0f;
        for(int i=0; i<3; ++i)
        {
            if(color[i] > 0f)
            {
                value += color[i] * adjustedBrightness[i];
            }
        }
        return value;
    }

    /// <summary>
    /// Unlike the array overload, this counts every channel, negatives included.
    /// </summary>
    private float Brightness(Color color)
    {
        return color.r * adjustedBrightness[0] + color.g * adjustedBrightness[1] + color.b * adjustedBrightness[2];
    }

    private float[] ColorToFloats(Color color)
    {
        float[] floats = new float[3];
        floats[0] = color.r;
        floats[1] = color.g;
        floats[2] = color.b;
        return floats;
    }

    /// <summary>
    /// Index of the element nearest val; ties keep the earlier index and an empty array gives 0.
    /// </summary>
    private int Closest(float[] array, float val)
    {
        int index = 0;

        for (int i = 1; i < array.Length; ++i)
        {
            if(Mathf.Abs(val - array[i]) < Mathf.Abs(val - array[index]))
            {
                index = i;
            }
        }

        return index;
    }


    /// <summary>
    /// Returns a linear color value between color1 and color2 with the target linear brightness
    /// given a brightness function
    /// </summary>
    /// <param name="color1"></param>
    /// <param name="color2"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public Color FindByIteration(Color color1, Color color2, float target, Func<Color, float> method, int iterations = 15)
    {
        // Bisects the blend factor starting at 0.5, moving down when too bright and up otherwise
        // by a move that halves each step, so method must rise from color1 to color2. After 15
        // steps the factor is an odd multiple of 2^-16 and never exactly 0 or 1.
        float inter = 0.5f;
        float diff = 0.25f;

        for (int i=0; i<iterations; ++i)
        { 
            if(method(Color.Lerp(color1, color2, inter)) > target)
            {
                inter -= diff;
            }
            else
            {
                inter += diff;
            }
            diff = diff * 0.5f;
        }
        return Color.Lerp(color1, color2, inter);
    }
    
    // convert an indivdual colour component value to "normalized linear"
    private float inv_gam_sRGB(float c)
    {
        // sRGB decoding: linear below 0.04045, else the 2.4 power curve; 0 and 1 map to
        // themselves.
        if (c <= 0.04045f)
        {
            return c / 12.92f;
        }

        return Mathf.Pow((c + 0.055f) / 1.055f, 2.4f);
    }

    // convert an indivdual non-linear colour component value back to sRGB representation
    private float gam_sRGB(float v)
    {
        // Inverse of inv_gam_sRGB; 0.416666666 is 1/2.4.
        if (v <= 0.0031308f)
        {
            v *= 12.92f;
        }
        else
        {
            v = 1.055f * Mathf.Pow(v, 0.416666666f) - 0.055f;
        }

        return v;
    }

    /// <summary>
    /// returns the brightness pixels of color based on the gamma luma function
    /// using Rec. 709 coordinates
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    private float GammaBrightness(float[] color)
    {
        return gray(color[0], color[1], color[2]);
    }

    /// <summary>
    /// returns the brightness pixels of color based on the gamma luma function
    /// using Rec. 709 coordinates
    /// </summary>
    private float GammaBrightness(Color color)
    {
        return gray(color.r, color.g, color.b);
    }

    /// <summary>
    /// the gamma corrected luma function of coefficients rY, gY and bY
    /// </summary>
    /// <param name="r"></param>
    /// <param name="g"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    private float gray(float r, float g, float b)
    {
        // Linear luma re-encoded with the sRGB curve, so a gray of value v returns v.
        return gam_sRGB(gray_gamma(r, g, b));
    }

    /// <summary>
    /// the non-gamma corrected luma function of coefficients rY, gY and bY
    /// </summary>
    /// <param name="virtualColor"></param>
    /// <returns></returns>
    private float gray_gamma(VirtualColor virtualColor)
    {
        return gray_gamma(virtualColor[0], virtualColor[1], virtualColor[2]);
    }

    /// <summary>
    /// the non-gamma corrected luma function of coefficients rY, gY and bY
    /// </summary>
    /// <param name="r"></param>
    /// <param name="g"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    private float gray_gamma(float r, float g, float b)
    {
        // Each channel is decoded to linear light before weighting, so white gives 1 and black 0.
        return rY * inv_gam_sRGB(r) + gY * inv_gam_sRGB(g) + bY * inv_gam_sRGB(b);
    }
}
