// The gallery scene ("GalleryTest"): the finished pot photographed.
using UnityEngine;

static class GalleryScene {
	public static void Build() {
	}
}
