/*
 * A generated password together with the text that helps to remember it (empty when the password
 * was made without a memory aid).
 */
namespace PasswordGeneratorDotNet
{
	public class PasswordAndMemoryAid
	{
		public PasswordAndMemoryAid(string password, string memoryAid)
		{
			Password = password;
			MemoryAid = memoryAid;
		}

		public string Password { get; private set; }

		public string MemoryAid { get; private set; }
	}
}
