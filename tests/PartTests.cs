using allazo;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PartTests
{
    [Fact]
    public void HealthIgnoresWeakHitsClampsAtZeroBreaksTheSegmentAndHealsUpToMax()
    {
        var segment = new GameObject("WallSegment");
        var wall = segment.AddComponent<WallSegment>();
        wall.brokenWall = Engine.MakePrefab(new GameObject("BrokenWall"));
        var mesh = segment.AddComponent<MeshRenderer>();
        segment.AddComponent<BoxCollider>();
        segment.AddComponent<NavMeshObstacle>();
        var health = segment.AddComponent<Health>();
        health.fortificationLevel = 2;

        // A level-1 hit of 5 against fortification 2 leaves health at its maximum of 10, which the
        // later Heal(100) confirms.
        health.doDamage(5, 1);
        Assert.Equal(10, health.currentHealth);
        health.doDamage(4, 2);
        Assert.True(mesh.enabled);
        // A 50-point hit would pass below zero, so health stops at 0 and the segment's mesh is
        // hidden.
        health.doDamage(50, 3);
        Assert.Equal(0, health.currentHealth);
        Assert.False(mesh.enabled);
        health.Heal(3);
        Assert.Equal(3, health.currentHealth);
        health.Heal(100);
        Assert.Equal(10, health.currentHealth);
    }

    [Fact]
    public void PhoneNumberValidatorFormatsDigitsAndRejectsLetters()
    {
        var validator = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        string text = "";
        int pos = 0;
        foreach (char c in "1234567890")
        {
            // Each accepted digit is echoed back, while the validator writes the parentheses,
            // space and dash into text and moves pos past them.
            Assert.Equal(c, validator.Validate(ref text, ref pos, c));
            if (c == '3') Assert.Equal(("(123) ", 6), (text, pos));
        }
        Assert.Equal("(123) 456-7890", text);
        Assert.Equal(14, pos);
        // A letter returns char 0 and leaves text unchanged.
        Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'a'));
        Assert.Equal("(123) 456-7890", text);
    }
}
