// Writes FormRenrorix.resources (ImageList1: 12 blank 16x16 32-bit images; a blank 16x16 icon).
// Mono cannot serialize an ImageListStreamer, so its "Data" is built here: "MSFt" + RLE of the
// image list header, a 64x48 BMP strip (4 images a row) and a BMP mask (white = transparent).
// Run in this folder: mcs -r:System.Windows.Forms -r:System.Drawing -out:/tmp/frgen.exe FormRenrorix.resources.csx && mono /tmp/frgen.exe
using System;
using System.IO;
using System.Drawing;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

[Serializable]
class Surrogate : ISerializable
{
	Type t; string[] n; object[] v;
	public Surrogate(Type t, string[] n, object[] v) { this.t = t; this.n = n; this.v = v; }
	public void GetObjectData(SerializationInfo info, StreamingContext c)
	{
		info.SetType(t);
		for (int i = 0; i < n.Length; i++) info.AddValue(n[i], v[i]);
	}
}

static class Gen
{
	static byte[] Bmp(int w, int h, byte fill)
	{
		var ms = new MemoryStream(); var b = new BinaryWriter(ms);
		b.Write((ushort)0x4D42); b.Write(54 + w * h * 4); b.Write(0); b.Write(54);
		b.Write(40); b.Write(w); b.Write(h); b.Write((ushort)1); b.Write((ushort)32); b.Write(new byte[24]);
		for (int i = 0; i < w * h * 4; i++) b.Write(fill);
		return ms.ToArray();
	}

	static void Main()
	{
		var ms = new MemoryStream(); var b = new BinaryWriter(ms);
		b.Write((ushort)0x4C49); b.Write((ushort)0x101);
		b.Write((ushort)12); b.Write((ushort)12); b.Write((ushort)4); b.Write((ushort)16); b.Write((ushort)16);
		b.Write(-1); b.Write((ushort)0x21); for (int i = 0; i < 4; i++) b.Write((short)-1);
		b.Write(Bmp(64, 48, 0)); b.Write(Bmp(64, 48, 255));
		byte[] raw = ms.ToArray();
		var data = new MemoryStream(); data.Write(new byte[] { 77, 83, 70, 116 }, 0, 4);
		for (int i = 0; i < raw.Length; )
		{
			int n = 1; while (n < 255 && i + n < raw.Length && raw[i + n] == raw[i]) n++;
			data.WriteByte((byte)n); data.WriteByte(raw[i]); i += n;
		}
		var ico = new MemoryStream(); var w = new BinaryWriter(ico);
		w.Write((ushort)0); w.Write((ushort)1); w.Write((ushort)1);
		w.Write((byte)16); w.Write((byte)16); w.Write((ushort)0); w.Write((ushort)1); w.Write((ushort)32); w.Write(40 + 1024 + 64); w.Write(22);
		w.Write(40); w.Write(16); w.Write(32); w.Write((ushort)1); w.Write((ushort)32); w.Write(new byte[24]);
		w.Write(new byte[1024]); for (int i = 0; i < 64; i++) w.Write((byte)255);
		using (var rw = new ResourceWriter("FormRenrorix.resources"))
		{
			var f = new MemoryStream();
			new BinaryFormatter().Serialize(f, new Surrogate(typeof(ImageListStreamer), new[] { "Data" }, new object[] { data.ToArray() }));
			rw.AddResourceData("ImageList1.ImageStream", typeof(ImageListStreamer).AssemblyQualifiedName, f.ToArray());
			rw.AddResource("$this.Icon", new Icon(new MemoryStream(ico.ToArray())));
		}
	}
}
