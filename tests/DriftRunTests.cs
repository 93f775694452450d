/*
 * Plays the drift stage through Host and Play, taking corners with Play.TakeCorner, which reports
 * whether the car got through. The first test starts from the main menu and checks that the
 * countdown holds the car still. It then checks the scores, speed factor, camera and skid effects
 * after a corner. The second checks which TakeCorner values pass and which end at the revive
 * panel. The third checks how the track's rows turn and that its tiles stay a bounded set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DriftRunTests
{
    [Fact]
    public void CountdownThenDriftWhileHeldAndTurnOnReleasePassesTheCorner()
    {
        Host host = Play.Start();
        host.Run("click MainMenu.Play");
        while (SceneManager.GetActiveScene().name != "DriftStage") host.Frames(1);
        host.Frames(1);
        Assert.Equal("3", Play.Text("countDownText"));
        Vector3 start = Play.Car.transform.position;
        host.Frames(120);
        Assert.Equal(start, Play.Car.transform.position);
        host.Frames(62);
        Assert.False(Play.Shown("countDownText"));
        host.Frames(30);
        Assert.NotEqual(start, Play.Car.transform.position);

        Vector3 firstCorner = Play.NextCorner;
        Skidmark skid = Play.Car.GetComponentsInChildren<Skidmark>()[0];
        ParticleSystem smoke = Play.Car.GetComponentsInChildren<ParticleSystem>()[0];
        Assert.True(Play.TakeCorner(host, 0f));
        Assert.Equal("1", Play.Text("cornersPassedText"));
        Assert.Equal(0.73f, GameConstants.speedFactor, 3);
        Assert.NotEqual(firstCorner, Play.NextCorner);
        Assert.True(float.Parse(Play.Text("driftScoreText")) > 0f);
        Assert.True(Play.Car.distVal > 5f);
        Assert.True(Vector3.Distance(Camera.main.transform.position, Play.Car.transform.position) < 8f);

        host.Run("press");
        host.Frames(10);
        Assert.True(skid.emit && smoke.emission.enabled);
        Assert.NotEmpty(skid.GetComponent<MeshFilter>().mesh.triangles);
        Play.NoExceptions();
    }

    [Fact]
    public void CornerPassesOnlyWhenReleasedInsideItElseTheCarHitsAWall()
    {
        // Each DriftRun call starts a fresh run: -4.6 and 20 must both fail, while a single run
        // must pass -3 and then 3.
        Assert.False(Play.TakeCorner(Play.DriftRun(), -4.6f));
        Assert.True(Play.Shown("revivePanel"));
        Assert.False(Play.TakeCorner(Play.DriftRun(), 20f));
        Assert.True(Play.Shown("revivePanel"));
        Host host = Play.DriftRun();
        Assert.True(Play.TakeCorner(host, -3f));
        Assert.True(Play.TakeCorner(host, 3f));
        Assert.False(Play.Shown("revivePanel"));
    }

    [Fact]
    public void TrackTurnsLeftOrRightWithCornersOpenToTheTurnAndReusesItsTiles()
    {
        Host host = Play.DriftRun(1);
        TrackGenerator track = Host.Find<TrackGenerator>();
        for (int corner = 0; corner < 6; corner++)
        {
            Assert.True(Play.TakeCorner(host, 0f));
            for (int row = 0; row < 3; row++)
            {
                Vector3 from = track.GetDirections(row), to = track.GetDirections(row + 1);
                Assert.Equal(0f, Vector3.Dot(from, to), 3);
                // The row that turns from "from" to "to" ends in the corner laid at GetRowStartPosition(row + 1)
                // once a corner has been passed; the walls sit on neither the entry nor the exit side.
                Vector3 at = track.GetRowStartPosition(row + 1);
                GameObject tile = Engine.Objects.Single(g => g.activeSelf && g.name == "LeftCornerTile(Clone)" && g.transform.position == at);
                foreach (Collider wall in tile.GetComponentsInChildren<Collider>().Where(c => c.CompareTag("Wall")))
                {
                    Vector3 side = wall.transform.position - at;
                    // For a turn from (0,0,1) to (1,0,0), a wall at the corner plus (-2,0,2) gives
                    // -2 on both dots and passes, while one at plus (2,0,0) gives 2 along "to" and
                    // fails.
                    Assert.True(Vector3.Dot(side, to) < 1f && Vector3.Dot(side, -from) < 1f);
                }
            }
        }
        // These counts include inactive objects, so passing six corners with only four corner
        // tiles in existence shows that the tiles are reused.
        Assert.InRange(Engine.Objects.Count(g => g.name == "StraightTile(Clone)"), 6, 20);
        Assert.Equal(4, Engine.Objects.Count(g => g.name == "LeftCornerTile(Clone)"));
        Play.NoExceptions();
    }
}
