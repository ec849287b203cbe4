// Stand-in for GameFramework's zstring (the GC-free string helper used under using-blocks): here a plain string.
using System;

namespace GameFramework
{
	/// <summary>A string made inside a zstring.Block(); here it outlives the block like any string.</summary>
	public sealed partial class zstring
	{
		sealed class BlockScope : IDisposable
		{
			public void Dispose() { }
		}

		readonly string value;

		zstring(string value)
		{
			this.value = value;
		}

		public static IDisposable Block()
		{
			return new BlockScope();
		}

		public static zstring Format(string format, object arg0)
		{
			return new zstring(string.Format(format, arg0));
		}

		public static zstring Format(string format, object arg0, object arg1)
		{
			return new zstring(string.Format(format, arg0, arg1));
		}

		/// <summary>A copy that outlives every block: this one.</summary>
		public zstring Intern()
		{
			return this;
		}

		public static implicit operator string(zstring z)
		{
			return ReferenceEquals(z, null) ? null : z.value;
		}

		public override string ToString()
		{
			return value;
		}
	}
}
