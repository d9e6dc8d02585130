using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// J08 Title ambience: the black mask and the blur follow the page and clear after the start; the ENDING scene's
// animation takes the title branch; MenuAudioManager plays the pads until the spin starts, then fades them.
public class J08TitleAmbienceTests : TitleTest {
	[Fact]
	public void MaskAndBlurFollowThePageThenClearAfterTheStart () {
		GameObject maskGo = null;
		Image mask = null;
		TitleBlurMaskFade blurFade = null;
		BuildTitle(more: () => {
			maskGo = Obj("BlackMask", menuCanvas.transform);
			mask = maskGo.AddComponent<Image>();
			mask.color = new Color(0f, 0f, 0f, 0.8f);
			Set(maskGo.AddComponent<TitleBlackMask>(), "myIMG", mask);
			blurFade = camAnimator.gameObject.AddComponent<TitleBlurMaskFade>();
		});
		BlurOptimized blur = camAnimator.GetComponent<BlurOptimized>();
		Host.Run(1f);
		Assert.Equal(0.4f, mask.color.a, 3);
		Assert.Equal(0.75f, blur.blurSize, 3);
		Assert.False(endingAnimator.GetBool("IsEnding"));

		Drag(-60f);
		Host.Run(1f);
		Assert.Equal(0.8f, mask.color.a, 3);
		Assert.Equal(1.5f, blur.blurSize, 3);

		menu.StartButton();
		Host.Step();
		Assert.True(endingAnimator.GetBool("started"));
		Host.Run(5f);
		Assert.InRange(mask.color.a, 0.01f, 0.1f);
		Host.Run(0.5f);
		Assert.True(maskGo == null);
		Assert.True(blur.enabled && blur.blurSize > 0.5f);
		Host.Run(5f);
		Assert.Equal(0f, blur.blurSize);
		Assert.False(blur.enabled || blurFade.enabled);
		NoErrors();
	}

	[Fact]
	public void PadsPlayUntilTheSpinStartsThenFadeOnTheirTimings () {
		BuildTitle(more: () => sounds.transform.Find("MenuPad1").GetComponent<AudioSource>().volume = 0f);
		AudioSource pad1 = sounds.ObjMenuPad1, pad2 = sounds.ObjMenuPad2, pad3 = sounds.ObjMenuPad3, spin = sounds.ObjMenuSpin;
		Assert.True(pad1.isPlaying && pad2.isPlaying && pad3.isPlaying);
		Assert.False(spin.isPlaying);
		Host.Run(3f);
		Assert.InRange(pad1.volume, 0.7f, 0.71f);

		menu.StartButton();
		Assert.True(spin.isPlaying);
		Host.Run(3.9f);
		Assert.True(pad1.volume >= 1f);
		Assert.Equal(1f, pad3.volume);
		Host.Run(2.2f);
		Assert.False(pad3.isPlaying);
		Assert.True(pad1.isPlaying && pad2.isPlaying);

		Host.Run(15.2f);
		Assert.InRange(pad1.volume, 0.9f, 0.99f);
		Assert.Equal(1f, spin.volume, 1);
		Host.Run(5.3f);
		Assert.False(pad1.isPlaying || pad2.isPlaying);
		Assert.True(spin.isPlaying);
		Assert.Equal(0.5f, spin.volume, 2);
		NoErrors();
	}
}
