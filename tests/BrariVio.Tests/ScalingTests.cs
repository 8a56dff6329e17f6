/*
 * Checks the ruler arithmetic and painting without a main window. ScaleConverter picks a ruler
 * step, in whole units and in pixels, from pixels per metre and display units, and a
 * DisplayBoxDecorator built on its own must reach the same step through its private
 * ProcessRuleSettings. The second test paints the decorator's two ruler strips before and after it
 * has an image and a zoom change.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BrariVio;
using Scaling;
using Xunit;

public class ScalingTests
{
    /// <summary>
    /// Static is left out, so only instance members resolve.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static object Field(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }

    [Fact]
    public void RulerLengthFollowsScaleAndUnits()
    {
        int length, pixels;
        // At 10 px per metre the step is 5 m, drawn 50 px apart.
        new ScaleConverter(10, MeasureLine.DisplayUnits.Metric).GetLengths(out length, out pixels);
        Assert.Equal(5, length);
        Assert.Equal(50, pixels);
        new ScaleConverter(10, MeasureLine.DisplayUnits.English).GetLengths(out length, out pixels);
        Assert.Equal(16, length);

        // 50 px are 1.67 m at 30 px per metre: the label step is a whole 2 m, its ticks 60 px apart
        new ScaleConverter(30, MeasureLine.DisplayUnits.Metric).GetLengths(out length, out pixels);
        Assert.Equal(new[] { 2, 60 }, new[] { length, pixels });
        DisplayBoxDecorator ruler = new DisplayBoxDecorator();
        ruler.EnumDisplayUnits = MeasureLine.DisplayUnits.Metric;
        ruler.Dimension_PPM = 30;
        // Invoke writes out-parameter results back into this array, so after the call it holds the
        // step in units and in pixels.
        object[] step = { 0, 0 };
        typeof(DisplayBoxDecorator).GetMethod("ProcessRuleSettings", Any).Invoke(ruler, step);
        Assert.Equal(new object[] { 2, 60 }, step);
    }

    static void Paint(DisplayBoxDecorator ruler)
    {
        // OnPaint is called directly on each ruler strip with the Graphics of an offscreen bitmap,
        // so painting runs without a shown window.
        foreach (string name in new[] { "btnToBottom", "btnToRight" })
            using (Bitmap b = new Bitmap(100, 100))
            using (Graphics g = Graphics.FromImage(b))
                typeof(Control).GetMethod("OnPaint", Any).Invoke(Field(ruler, name), new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 100, 100)) });
    }

    [Fact]
    public void RulerPaintsBeforeAnImageAndFollowsTheZoomSetWhileHidden()
    {
        DisplayBoxDecorator ruler = new DisplayBoxDecorator();
        ruler.Dimension_PPM = 10;
        ruler.ShowRuler(true);
        // Painting before any floor image is set must not throw.
        Paint(ruler);

        ruler.DisplayBoxCtrl.FloorplanImage = new Bitmap(400, 300);
        ruler.ShowRuler(true);
        Paint(ruler);
        ruler.ShowRuler(false);
        ruler.DisplayBoxCtrl.Zoom = 2;
        ruler.ShowRuler(true);
        Paint(ruler);
        // The bottom strip is as wide as the zoomed image: 400 px × zoom 2 = 800.
        Assert.Equal(800, ((Bitmap)Field(ruler, "bmpToBottom")).Width);
        object renderer = Field(ruler, "m_ruler");
        Assert.Equal(10, renderer.GetType().GetProperty("Divisions").GetValue(renderer));
    }
}
