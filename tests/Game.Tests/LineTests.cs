/*
 * Tests the cable line component through its Lua interface. The constructor makes the line object
 * and two endpoint transforms 10 units apart on x. Init sets the cable properties from Lua,
 * initialises the line and returns its LineRenderer. The tests check the first layout, how slack
 * and taut cables settle, how the end follows its transform, and the colour and rod-guide calls.
 */
using UnityEngine;
using Xunit;

public class LineTests : GameTest
{
    readonly UParticleSystem line;
    readonly Transform start, end;

    public LineTests()
    {
        line = New("line").AddComponent<UParticleSystem>();
        start = New().transform;
        end = New().transform;
        end.position = new Vector3(10f, 0f, 0f);
    }

    LineRenderer Init(float length)
    {
        // The line, the endpoints and the length reach the chunk as its ... arguments.
        Lua(@"local line, a, b, length = ...
            line.CableStart = a
            line.CableEnd = b
            line.CableLength = length
            line.NumSegments = 10
            line.SolverIterations = 20
            line:InitLineSystem()", line, start, end, length);
        return line.GetComponent<LineRenderer>();
    }

    [Fact]
    public void LineStartsStraightAndEven()
    {
        LineRenderer renderer = Init(10f);
        // Ten segments over 10 units give 11 points, with point i at (i, 0, 0).
        Assert.Equal(11, renderer.positionCount);
        for (int i = 0; i <= 10; i++)
        {
            Assert.Equal(new Vector3(i, 0f, 0f), renderer.GetPosition(i));
        }
    }

    [Theory]
    [InlineData(14f)]
    [InlineData(10f)]
    public void SlackLineHangsAndTautLineStaysStraight(float length)
    {
        LineRenderer renderer = Init(length);
        Frames(40);
        for (int i = 1; i < 10; i++)
        {
            // A 14-unit cable over a 10-unit gap must sag to between -10 and -0.5. A 10-unit cable
            // stays within 0.3 below the line. Every segment stays within 10% of length / 10, for
            // example 1.4 ± 0.14.
            Assert.InRange(renderer.GetPosition(i).y, length > 10f ? -10f : -0.3f, length > 10f ? -0.5f : 0f);
            Assert.InRange((renderer.GetPosition(i + 1) - renderer.GetPosition(i)).magnitude, length / 10f * 0.9f, length / 10f * 1.1f);
        }
        end.position = new Vector3(8f, 2f, 0f);
        Frames();
        // One frame after the end transform moves, the last point sits on it.
        Assert.Equal(end.position, renderer.GetPosition(10));
    }

    [Fact]
    public void ColourAndRodGuidesComeFromLua()
    {
        LineRenderer renderer = Init(10f);
        Transform guide = New().transform;
        guide.position = new Vector3(-1f, 3f, 0f);
        // SetColor takes a table of r, g, b and a. SetRodLine takes a table of transforms, and
        // passing a number raises a type error.
        object[] r = Lua(@"local line, guide, start = ...
            line:SetColor({ r = 1, g = 0, b = 0, a = 1 })
            line:SetRodLine({ guide, start })
            return pcall(line.SetRodLine, line, 5)", line, guide, start);
        Assert.Equal(new Color(1f, 0f, 0f), renderer.startColor);
        Assert.Equal(new Color(1f, 0f, 0f), line.lineColorEnd);
        Assert.Equal(false, r[0]);
        Assert.Contains("table expected, got number", (string)r[1]);
        Frames();
        // There are 13 points: the 2 rod guides come first, in the order given, followed by the 11
        // cable points.
        Assert.Equal(13, renderer.positionCount);
        Assert.Equal(guide.position, renderer.GetPosition(0));
        Assert.Equal(start.position, renderer.GetPosition(1));
    }
}
