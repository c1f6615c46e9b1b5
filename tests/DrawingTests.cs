/*
 * Xunit facts that drive the drawing scene through strokes, taps and button clicks and then read
 * back the results. They check the line objects under the Plane transform, the Brick(Clone)
 * objects in the scene list, label and text values, button sprites, the ball's position and the
 * time scale. Lines and Bricks are looked up again on every read, so each assertion sees the scene
 * as the last frame left it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Drawing lines and bricks, undo, the delete-mode button.
public class DrawingTests : LevelTest
{
    static Transform Lines
    {
        get { return GameObject.Find("Plane").transform; }
    }

    [Fact]
    public void StrokeLeavesALineOfSegmentsUnderThePlane()
    {
        DrawLine();
        Transform line = Lines.GetChild(0);
        Assert.True(line.childCount > 0);
        for (int i = 0; i < line.childCount; i++)
        {
            GameObject segment = line.GetChild(i).gameObject;
            // Comparing one tuple reports all three values when any one of them differs.
            Assert.Equal(("LineSegment", "Wall_Player", 13), (segment.name, segment.tag, segment.layer));
        }
        Assert.False(line.GetComponent<LineRenderer>().enabled);
        // The count starts at three and drops by one per line drawn, so after one line it reads 3
        // - 1 = 2.
        Assert.Equal("2", Text("TextLineCount"));
    }

    [Fact]
    public void TapMaxLinesAndDeleteModeStartNoLine()
    {
        // A one-point stroke is a tap, which must leave no line.
        Stroke(300, 300);
        Engine.RunFrame();
        Assert.Equal(0, Lines.childCount);
        Click("DrawDeleteButton");
        DrawLine();
        Assert.Equal(0, Lines.childCount);
        Click("DrawDeleteButton");
        DrawLine();
        DrawLine();
        DrawLine();
        DrawLine();
        // Four strokes give three lines, because the fourth is refused once the counter reaches 0.
        Assert.Equal(3, Lines.childCount);
        Assert.Equal("0", Text("TextLineCount"));
    }

    static int Bricks
    {
        // Instantiate names each copy after its source plus "(Clone)". Reading Engine.objects
        // directly also counts inactive bricks.
        get { return Engine.objects.Count(o => o.name == "Brick(Clone)"); }
    }

    [Fact]
    public void BrickStrokeRecordsAWallThatDeleteModeRemoves()
    {
        DrawLineScript walls = Get<DrawLineScript>("Plane");
        walls.enabled = true;
        Engine.RunFrame();
        Stroke(250, 300, 300, 300, 350, 300, 400, 300);
        // A stroke of n points leaves n - 1 bricks, so four points give three.
        Assert.Equal(3, Bricks);
        Assert.Contains("9", GUI.labels);
        walls.setDeletingWalls(true);
        // A tap just off the wall drawn along y 300 removes all three of its bricks at once.
        Stroke(325, 330);
        Assert.Equal(0, Bricks);
        Assert.Contains("10", GUI.labels);
    }

    [Fact]
    public void BrickWallsAreCappedRemovedResetAndPausedByTheRound()
    {
        DrawLineScript walls = Get<DrawLineScript>("Plane");
        walls.enabled = true;
        walls.maxWalls = 2;
        Engine.RunFrame();
        for (int y = 260; y <= 340; y += 40)
        {
            Stroke(250, y, 300, y, 350, y);
        }
        // Three strokes of three points would give 3 × 2 bricks, but maxWalls 2 refuses the third
        // stroke, leaving 2 × 2 = 4.
        Assert.Equal(4, Bricks);
        walls.removeLastWall();
        // Destroy takes effect at the end of the frame, so the count drops only after this frame:
        // 4 - 2 = 2.
        Engine.RunFrame();
        Assert.Equal(2, Bricks);
        walls.resetWalls();
        Engine.RunFrame();
        Assert.Equal(0, Bricks);
        walls.startOrStopGame();
        Engine.RunFrame();
        Assert.Equal(1.1f, Time.timeScale);
        Assert.Empty(GUI.labels);
        // While the round runs, strokes make no bricks, and the second call stops it, setting the
        // time scale to 0.
        Stroke(250, 300, 300, 300, 350, 300);
        Assert.Equal(0, Bricks);
        walls.startOrStopGame();
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void UndoRemovesTheLastLineWhenIdleAndStopsARunningRound()
    {
        DrawLine();
        DrawLine();
        Click("UndoButton");
        Engine.RunFrame();
        Assert.Equal(1, Lines.childCount);
        Click("PlayButton");
        Frames(0.2f);
        Click("UndoButton");
        // During a running round, undo stops the round and puts the ball back at (-4, 3, 0) but
        // keeps the remaining line.
        Engine.RunFrame();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new Vector3(-4, 3, 0), Position("RedBall"));
        Assert.Equal("Play", Sprite("PlayButton"));
        Assert.Equal(1, Lines.childCount);
    }

    [Fact]
    public void DeleteButtonTogglesDeleteModeAndItsTexture()
    {
        Click("DrawDeleteButton");
        Assert.True(Get<DrawingScript>("Plane").IsDeletingLines());
        Assert.Equal("Delete", Sprite("DrawDeleteButton"));
        Click("DrawDeleteButton");
        Assert.False(Get<DrawingScript>("Plane").IsDeletingLines());
        Assert.Equal("Draw", Sprite("DrawDeleteButton"));
    }
}
