/*
 * Each component helper is built on a bare GameObject in the fresh world the base constructor sets
 * up, and its results are checked directly; only the fade test needs Wait, because its coroutines
 * advance with engine frames.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// The helpers' job: randomizeArray, resizeTheText, myComm and AudioFX.
public class HelperTests : GameTest
{
    [Fact]
    public void RandomizeArray_BuildsAndShufflesInPlace()
    {
        randomizeArray rdma = new GameObject("r").AddComponent<randomizeArray>();
        int[] ints = rdma.creatAnSimpleIntArray(4);
        Assert.Equal(new[] { 0, 1, 2, 3 }, ints);
        // Same shows the shuffle works in place and returns its own argument, and comparing a
        // sorted copy shows nothing was lost or repeated.
        Assert.Same(ints, rdma.shuffleInt(ints));
        Assert.Equal(new[] { 0, 1, 2, 3 }, ints.OrderBy(i => i));

        string[] words = { "a", "b", "c" };
        Assert.Same(words, rdma.shuffleStringArray(words));
        Assert.Equal(new[] { "a", "b", "c" }, words.OrderBy(w => w));

        ArrayList list = rdma.creatSimpleArrayListInt(5);
        Assert.Same(list, rdma.shuffleArrayList(list));
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, list.Cast<int>().OrderBy(i => i));

        // Any element may stay in place, so two elements sometimes keep their order.
        Assert.Contains(Enumerable.Range(0, 100), _ => rdma.shuffleInt(new[] { 0, 1 })[0] == 0);
        // If keeping the order had even a 1 in 2 chance, missing it in all 100 tries would happen
        // with odds of 0.5^100.
        Assert.Contains(Enumerable.Range(0, 100), _ => rdma.shuffleStringArray(new[] { "a", "b" })[0] == "a");
        Assert.Contains(Enumerable.Range(0, 100), _ => rdma.shuffleArrayList(rdma.creatSimpleArrayListInt(2))[0].Equals(0));
    }

    [Fact]
    public void ResolveTextSize_WrapsAtTheLineLength()
    {
        resizeTheText resize = new GameObject("t").AddComponent<resizeTheText>();
        // "a bb" is exactly 4 characters yet is split, while "a b" at 3 stays whole, so a line
        // must stay shorter than the length.
        Assert.Equal("a\nbb\ncc", resize.ResolveTextSize("a bb cc", 4));
        Assert.Equal("a b\ncc", resize.ResolveTextSize("a b cc", 4));
    }

    [Fact]
    public void MyComm_WritesTheDefaultOnlyWithAndSaveAndCountsLevels()
    {
        Assert.Equal(5, myComm.getIntFromPref("K", 5, false));
        Assert.False(PlayerPrefs.HasKey("K"));
        Assert.Equal(5, myComm.getIntFromPref("K", 5, true));
        Assert.Equal(5, PlayerPrefs.GetInt("K"));
        Assert.Equal(5, myComm.getIntFromPref("K", 7, false));

        myComm.onCompleteLevel();
        // Each call raises the saved level by one, from none saved to 1, then 2.
        Assert.Equal(1, PlayerPrefs.GetInt(myComm.saveLevel));
        myComm.onCompleteLevel();
        Assert.Equal(2, PlayerPrefs.GetInt(myComm.saveLevel));
    }

    [Fact]
    public void AudioFX_FadesOutThenPausesAndFadesInFromPlay()
    {
        GameObject o = new GameObject("fx");
        MonoBehaviour owner = o.AddComponent<MonoBehaviour>();
        AudioSource source = o.AddComponent<AudioSource>();
        // 80000 samples at 8000 Hz last 10 s, longer than any fade here, so the clip never ends on
        // its own.
        source.clip = AudioClip.Create("c", 80000, 1, 8000, false);
        source.volume = 0.8f;
        source.Play();
        owner.StartCoroutine(AudioFX.FadeOut(source, 2));
        Wait(1);
        // Halfway through the 2 s fade, the volume has fallen linearly from 0.8 to 0.4.
        Assert.Equal(0.4f, source.volume, 2);
        Assert.True(source.isPlaying);
        Wait(1.1f);
        Assert.False(source.isPlaying);
        // After the pause the volume is set back to 0.8, so the next play starts at the old level.
        Assert.Equal(0.8f, source.volume);

        source.volume = 0.5f;
        owner.StartCoroutine(AudioFX.FadeIn(source, 1));
        Assert.True(source.isPlaying);
        Wait(0.5f);
        // Both fade-ins head for 1: from 0.5 over 1 s the midpoint is 0.75, and from 0 over 2 s
        // the 1 s mark gives 0.5.
        Assert.InRange(source.volume, 0.7f, 0.8f);
        Wait(0.6f);
        Assert.InRange(source.volume, 1, 1.01f);

        source.volume = 0;
        owner.StartCoroutine(AudioFX.FadeIn(source, 2));
        Wait(1);
        Assert.InRange(source.volume, 0.5f, 0.52f);
    }
}
