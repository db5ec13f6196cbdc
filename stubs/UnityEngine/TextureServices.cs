// Stand-in for the app's native texture plug-in (TextureServices), which decodes a WebP file into an OpenGL
// texture. There is no GL context here, so no texture is made: it answers IntPtr.Zero, the plug-in's
// "decoding failed", and the caller leaves the asset unset.
using System;

public static class TextureServices
{
    public static IntPtr CreateOpenGLTextureFromWEBP(string filePath, int channels, out int width, out int height, out int numMipmaps, out int format)
    {
        width = 0;
        height = 0;
        numMipmaps = 0;
        format = 0;
        return IntPtr.Zero;
    }
}
