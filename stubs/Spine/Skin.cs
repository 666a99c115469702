// Stand-in for the Spine runtime's Skin: a named set of attachments (the attachments themselves are art).
namespace Spine {
	public class Skin {
		public string Name { get; private set; }

		public Skin(string name) { Name = name; }

		public override string ToString() { return Name; }
	}
}
