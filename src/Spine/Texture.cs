using System;

namespace Spine {
	/// <summary>Abstraction around texture loading and disposing.</summary>
	public interface TextureLoader {
		/// <summary>Loads the texture located at the specific path from within the atlas' image directory.</summary>
		void Load (AtlasPage page, String path);

		/// <summary>
		/// Unloads a texture. The loader implementation must be able to dispose the texture properly
		/// if the type is not sufficient for disposing as in e.g. Cocos2D-x.
		/// </summary>
		void Unload (Object texture);
	}

	public enum TextureFilter {
		Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear
	}

	public enum Format {
		Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888
	}

	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}
}
