/*
 * Checks the propagation matrix, the AP layer and layer files without any form. `Floor` builds a
 * 200x100 matrix whose walls layer has at most one obstruction and whose AP layer holds one access
 * point. It sets the static `material_attenuation` to a single 15 dB entry, then calls
 * `populateModel` before `DoCoverage`. The other tests draw and serialize layers directly, and
 * push a layer file through `save` and `load`.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using BrariVio;
using Xunit;

public class PropagationTests
{
    static AccessPoint Ap(int x, int y)
    {
        AccessPoint ap = new AccessPoint(1);
        ap.p = new Point(x, y);
        return ap;
    }

    static PropagationMatrix Floor(bool wall, AccessPoint ap)
    {
        // Static and shared, so it is reset on each build to a single material with 15 dB.
        PropagationMatrix.material_attenuation = new double[] { 15 };
        DrawingLayerBase walls = new DrawingLayerBase();
        walls.dimension_ppm = 10;
        // A vertical obstruction at x = 100 from y = 0 to 100, splitting the floor in two.
        if (wall) walls.m_objects.Add(new Obstruction(100, 0, 100, 100, 0, 4));
        PropagationMatrix m = new PropagationMatrix(200, 100);
        m.drawing_layer = walls;
        m.ap_layer = new APLayer();
        m.ap_layer.AddObject(ap);
        // The model is built from the layers first, then coverage is computed for the access
        // point.
        m.populateModel();
        m.DoCoverage(ap);
        return m;
    }

    [Fact]
    public void CoverageFallsWithDistanceAndBehindWall()
    {
        PropagationMatrix open = Floor(false, Ap(20, 50)), walled = Floor(true, Ap(20, 50));
        Assert.True(open.GetBlockSNR2(40, 50) > open.GetBlockSNR2(90, 50));
        Assert.True(open.GetBlockSNR2(90, 50) > open.GetBlockSNR2(150, 50));
        // (60, 50) is on the access point's side of the wall, so the wall changes nothing there.
        Assert.Equal(open.GetBlockSNR2(60, 50), walled.GetBlockSNR2(60, 50));
        // Beyond the wall, the SNR must drop by 12 to 18 dB, around the 15 dB set for the
        // material.
        Assert.InRange(open.GetBlockSNR2(150, 50) - walled.GetBlockSNR2(150, 50), 12, 18);
    }

    [Fact]
    public void DataRateStepsWithSnr()
    {
        PropagationMatrix m = new PropagationMatrix(10, 10);
        int a0, h0, a1, h1, a2, h2;
        m.GetDataRate(2, out a0, out h0);
        m.GetDataRate(12, out a1, out h1);
        // SNR 2, 12 and 40 dB must give rising rates in both outputs, with the second output at
        // zero for SNR 2.
        m.GetDataRate(40, out a2, out h2);
        Assert.Equal(0, h0);
        Assert.True(a1 > a0 && h1 > h0 && a2 > a1 && h2 > h1);
    }

    [Fact]
    public void LayerDrawsAndListsTheSameAccessPoints()
    {
        APLayer layer = new APLayer();
        layer.AddObject(Ap(20, 20));
        layer.AddObject(Ap(60, 20));
        Assert.True(Drawn(layer, 20) && Drawn(layer, 60) && layer.get_ap_devices().Count == 2);
        // Undoing removes the last added access point both from what is drawn and from the device
        // list.
        layer.UndoLast();
        Assert.True(Drawn(layer, 20) && !Drawn(layer, 60) && layer.get_ap_devices().Count == 1);
        layer.Clear();
        Assert.True(!Drawn(layer, 20) && layer.get_ap_devices().Count == 0);
    }

    /// <summary>
    /// A new Bitmap starts fully transparent, so a non-zero alpha at (x, 20) means the layer drew
    /// something there.
    /// </summary>
    static bool Drawn(APLayer layer, int x)
    {
        using (Bitmap b = new Bitmap(100, 40))
        {
            using (Graphics g = Graphics.FromImage(b)) layer.Draw(g);
            return b.GetPixel(x, 20).A != 0;
        }
    }

    [Fact]
    public void AccessPointSurvivesSaveAndLoad()
    {
        APLayer layer = new APLayer();
        AccessPoint ap = Ap(30, 40);
        ap.name = "Lobby";
        ap.orientation = AccessPoint.Orientation.Vertical;
        ap.sync_wtp_id = "FP221C0001";
        layer.AddObject(ap);
        MemoryStream s = new MemoryStream();
        new BinaryFormatter().Serialize(s, layer);
        s.Position = 0;
        AccessPoint back = ((APLayer)new BinaryFormatter().Deserialize(s)).Objects[0];
        Assert.Equal(new Point(30, 40), back.p);
        Assert.Equal("Lobby", back.name);
        Assert.Equal(AccessPoint.Orientation.Vertical, back.orientation);
        Assert.Equal("FP221C0001", back.sync_wtp_id);
    }

    [Fact]
    public void LayerFileWithAnotherKindOfObjectOrAMissingFolderFailsToTheCaller()
    {
        string file = Path.Combine(Path.GetTempPath(), "layer_" + Guid.NewGuid().ToString("N"));
        DrawingLayer layer = new DrawingLayer();
        layer.m_objects.Add(new Obstruction(0, 0, 10, 0, 0, 4));
        layer.save(file);
        // Loading the saved file back into the same layer leaves exactly the one obstruction.
        layer.load(file);
        Assert.IsType<Obstruction>(Assert.Single(layer.m_objects));

        // Overwrites the layer file with a number and a `Version`, which are not the content
        // `load` reads. The load must throw.
        using (FileStream s = File.Create(file + layer.FileExtension))
        {
            new BinaryFormatter().Serialize(s, 10.0);
            new BinaryFormatter().Serialize(s, new Version(1, 2));
        }
        Assert.Throws<SerializationException>(() => layer.load(file));
        // `file` is a file, not a folder, so saving beneath it must raise an IO error.
        Assert.ThrowsAny<IOException>(() => layer.save(Path.Combine(file, "floor")));
        File.Delete(file + layer.FileExtension);
    }
}
