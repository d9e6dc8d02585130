// Stand-in for the iOS share-sheet plugin: not the device's share sheet. It records what it is asked to share and
// shares nothing.
using System.Collections.Generic;
using UnityEngine;

public class IOSSocialManager {
	public static readonly IOSSocialManager instance = new IOSSocialManager();
	public readonly List<string> sharedMessages = new List<string>();
	public readonly List<Texture2D> sharedImages = new List<Texture2D>();

	public void ShareMedia (string message, Texture2D image) {
		sharedMessages.Add(message);
		sharedImages.Add(image);
	}
}
