// Stand-in for the sharonjl Geohash plug-in (sharonjl.utils.Geohash, a C# port of the base32 geohash
// of David Troy's geohash.js). The real algorithm: the game keys its map tiles and treasure points by it.
using System.Text;

namespace sharonjl.utils
{
	public static class Geohash
	{
		const string Base32 = "0123456789bcdefghjkmnpqrstuvwxyz";
		static readonly int[] Bits = { 16, 8, 4, 2, 1 };

		// Geohash of the point, `precision` characters long (1..20; other values give 12, as the plug-in did).
		public static string Encode(double latitude, double longitude, int precision = 12)
		{
			if (precision < 1 || precision > 20)
				precision = 12;

			bool even = true;
			int bit = 0;
			int ch = 0;
			double latMin = -90.0, latMax = 90.0;
			double lonMin = -180.0, lonMax = 180.0;
			var geohash = new StringBuilder(precision);

			while (geohash.Length < precision)
			{
				if (even)
				{
					double mid = (lonMin + lonMax) / 2;
					if (longitude > mid) { ch |= Bits[bit]; lonMin = mid; }
					else lonMax = mid;
				}
				else
				{
					double mid = (latMin + latMax) / 2;
					if (latitude > mid) { ch |= Bits[bit]; latMin = mid; }
					else latMax = mid;
				}
				even = !even;

				if (bit < 4)
					bit++;
				else
				{
					geohash.Append(Base32[ch]);
					bit = 0;
					ch = 0;
				}
			}
			return geohash.ToString();
		}

		// Centre of the geohash's cell: { latitude, longitude }.
		public static double[] Decode(string geohash)
		{
			bool even = true;
			double latMin = -90.0, latMax = 90.0;
			double lonMin = -180.0, lonMax = 180.0;

			foreach (char c in geohash.ToLowerInvariant())
			{
				int cd = Base32.IndexOf(c);
				if (cd < 0)
					throw new System.ArgumentException("Invalid geohash character '" + c + "' in \"" + geohash + "\"", nameof(geohash));
				for (int j = 0; j < 5; j++)
				{
					int mask = Bits[j];
					if (even)
					{
						double mid = (lonMin + lonMax) / 2;
						if ((cd & mask) != 0) lonMin = mid; else lonMax = mid;
					}
					else
					{
						double mid = (latMin + latMax) / 2;
						if ((cd & mask) != 0) latMin = mid; else latMax = mid;
					}
					even = !even;
				}
			}
			return new[] { (latMin + latMax) / 2, (lonMin + lonMax) / 2 };
		}
	}
}
