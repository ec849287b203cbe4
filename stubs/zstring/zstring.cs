// Stand-in for GameFramework's zstring (the GC-free string helper used under using-blocks).
using System;
using System.Collections.Generic;

namespace GameFramework
{
	/// <summary>
	/// A string made inside a zstring.Block(). As with the real helper, a zstring belongs to the
	/// innermost open block and is released when that block ends: using it afterwards throws, unless
	/// it was kept with Intern(). Making one outside any block throws. Blocks are per thread.
	/// </summary>
	public sealed partial class zstring
	{
		sealed class BlockScope : IDisposable
		{
			internal readonly List<zstring> owned = new List<zstring>();
			bool disposed;

			public void Dispose()
			{
				if (disposed)
					return;
				disposed = true;
				if (blocks.Count == 0 || blocks.Peek() != this)
					throw new InvalidOperationException("zstring: blocks must end in the reverse order they began");
				blocks.Pop();
				foreach (zstring z in owned)
					z.released = true;
				owned.Clear();
			}
		}

		[ThreadStatic] static Stack<BlockScope> blocksField;
		static readonly Dictionary<string, zstring> interned = new Dictionary<string, zstring>();

		static Stack<BlockScope> blocks
		{
			get { return blocksField ?? (blocksField = new Stack<BlockScope>()); }
		}

		readonly string value;
		bool released;

		zstring(string value)
		{
			this.value = value;
		}

		/// <summary>Begins a block; zstrings made until it is disposed are released with it.</summary>
		public static IDisposable Block()
		{
			var b = new BlockScope();
			blocks.Push(b);
			return b;
		}

		static zstring Make(string value)
		{
			if (blocks.Count == 0)
				throw new InvalidOperationException("zstring: made outside a zstring.Block()");
			var z = new zstring(value);
			blocks.Peek().owned.Add(z);
			return z;
		}

		public static zstring Format(string format, object arg0)
		{
			return Make(string.Format(format, arg0));
		}

		public static zstring Format(string format, object arg0, object arg1)
		{
			return Make(string.Format(format, arg0, arg1));
		}

		/// <summary>A copy that outlives every block (one shared instance per text).</summary>
		public zstring Intern()
		{
			string s = Value;
			lock (interned)
			{
				if (!interned.TryGetValue(s, out zstring z))
				{
					z = new zstring(string.Intern(s));
					interned[s] = z;
				}
				return z;
			}
		}

		string Value
		{
			get
			{
				if (released)
					throw new InvalidOperationException("zstring: used after its Block ended (keep it with Intern())");
				return value;
			}
		}

		public static implicit operator string(zstring z)
		{
			return ReferenceEquals(z, null) ? null : z.Value;
		}

		public override string ToString()
		{
			return Value;
		}
	}
}
