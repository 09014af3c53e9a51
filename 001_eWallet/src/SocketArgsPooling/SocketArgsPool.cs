/*
 * Hands out fresh SocketAsyncEventArgs objects in up to 20 tracked slots. Rent fills the first
 * empty slot or returns null when full, and Return disposes the object and frees its slot by
 * reference.
 */
namespace SocketArgsPooling
{
	using System.Net.Sockets;

	internal class SocketArgsPool
	{
		private const int Capacity = 20;

		private SocketAsyncEventArgs[] slots;

		public SocketArgsPool()
		{
			slots = new SocketAsyncEventArgs[Capacity];
		}

		internal SocketAsyncEventArgs Rent()
		{
			for (int i = 0; i < 20; i++)
			{
				if (this.slots[i] == null)
				{
					this.slots[i] = new SocketAsyncEventArgs();
					return this.slots[i];
				}
			}
			return null;
		}

		internal void Return(SocketAsyncEventArgs args)
		{
			for (int i = 0; i < 20; i++)
			{
				if (this.slots[i] == args)
				{
					this.slots[i].Dispose();
					this.slots[i] = null;
				}
			}
		}
	}
}
