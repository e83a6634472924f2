// The webcam viewer, an entry scene of its own (--scene Webcam): StreamMain shows the stream
// through a WebcamTex whose texture has the stream's size.
using UnityEngine;

public static partial class Scenes
{
	[Scene("Webcam")]
	static void Webcam()
	{
		WebcamTex cam = Add<WebcamTex>(null, "WebcamTex");
		cam.tex = new Texture2D(176, 144) { name = "tex" };
		Add<StreamMain>(null, "StreamMain").webTex = cam;
	}
}
