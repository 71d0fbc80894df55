// Stand-in for the game's content server (an outside service): publishes into a folder on this machine
// the bundle listing and its asset bundles, zips laid out like Resources, built from the game's own
// Resources folder; the game reads them through file:// URLs.
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

public static class ContentServer
{
	public const string LISTING_FILE = "bundles.xml";

	/// <summary>
	/// Writes a bundle for Properties, for Localization and for each package of Properties/levels
	/// (named "region_package" from 1, holding a blank file for each of its scenes), all of this
	/// version, and the listing naming them. Returns the listing's URL.
	/// </summary>
	public static string Publish(string aFolder, int aVersion, string aResourcesFolder)
	{
		Directory.CreateDirectory(aFolder);
		var target = new XElement("target", new XAttribute("target", "Android"));

		foreach (string name in new[] { "Properties", "Localization" })
		{
			target.Add(Bundle(aFolder, name, aVersion, Directory.GetFiles(Path.Combine(aResourcesFolder, name), "*", SearchOption.AllDirectories)
				.ToDictionary(f => Path.GetRelativePath(aResourcesFolder, f).Replace('\\', '/'), File.ReadAllBytes)));
		}

		var levels = new XmlDocument();
		levels.Load(Path.Combine(aResourcesFolder, "Properties", "levels.xml"));
		var regions = levels.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "region").ToList();
		for (int r = 0; r < regions.Count; r++)
		{
			var packages = regions[r].ChildNodes.OfType<XmlElement>().ToList();
			for (int p = 0; p < packages.Count; p++)
			{
				target.Add(Bundle(aFolder, (r + 1) + "_" + (p + 1), aVersion, packages[p].ChildNodes.OfType<XmlElement>()
					.ToDictionary(l => l.GetAttribute("scene") + ".unity", l => new byte[0])));
			}
		}

		string listing = Path.Combine(aFolder, LISTING_FILE);
		new XElement("root", new XElement("listing", new XAttribute("version", aVersion), target)).Save(listing);
		return new System.Uri(Path.GetFullPath(listing)).AbsoluteUri;
	}

	static XElement Bundle(string aFolder, string aName, int aVersion, System.Collections.Generic.Dictionary<string, byte[]> aFiles)
	{
		string path = Path.GetFullPath(Path.Combine(aFolder, aName + ".zip"));
		File.Delete(path);
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
		{
			foreach (var file in aFiles)
			{
				using (Stream stream = zip.CreateEntry(file.Key).Open())
				{
					stream.Write(file.Value, 0, file.Value.Length);
				}
			}
		}
		byte[] bytes = File.ReadAllBytes(path);
		return new XElement("bundle", new XAttribute("name", aName), new XAttribute("url", new System.Uri(path).AbsoluteUri),
			new XAttribute("version", aVersion), new XAttribute("size", bytes.Length), new XAttribute("crc", Crc(bytes)));
	}

	/// <summary>The CRC-32 that the download checks the bundle against.</summary>
	static uint Crc(byte[] aData)
	{
		uint crc = 0xFFFFFFFF;
		foreach (byte value in aData)
		{
			crc ^= value;
			for (int bit = 0; bit < 8; bit++)
			{
				crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
			}
		}
		return ~crc;
	}
}
