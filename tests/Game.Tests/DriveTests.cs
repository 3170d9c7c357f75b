/*
 * Loads the drive, scene 2, through the shared harness and checks it by feeding keys, axes, waits
 * and button calls to Do, then reading engine state. The saved CarId chooses the car body, Escape
 * and the pause buttons switch the time scale between 0 and 1, and speed sets the field of view.
 * The fly camera tests measure the turn and the distance covered over fixed waits.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class DriveTests : GameTest
{
    [Fact]
    public void ShowsTheSavedCarAndPausesGoesToMenuOrQuits()
    {
        Do("pref CarId 1");
        Load(2);
        Assert.NotNull(GameObject.Find("CarBody1"));
        Assert.Null(GameObject.Find("CarBody0"));
        // everDrive is cleared in GameTest's constructor, so loading the drive is what set it.
        Assert.True(SteamworksClient.everDrive);
        Do("key Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseWindow"));
        Do("key Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("PauseWindow"));
        // Quit is reached from the pause window, and afterwards the Menu button still leads to
        // scene 0.
        Do("call PauseButton onClick", "call QuitButton onClick");
        Assert.True(Application.quitRequested);
        Do("call MenuButton onClick");
        Assert.Equal(0, EngineLoop.ActiveScene);
    }

    [Fact]
    public void TheMenuReachedFromThePausedDriveRunsAtNormalSpeed()
    {
        Load(2);
        Do("call PauseButton onClick", "call MenuButton onClick", "wait 1");
        Assert.Equal(1, Time.timeScale);
        // The menu's texture offset moving after one second shows that it animates, which a time
        // scale left at 0 by the pause would prevent.
        Assert.NotEqual(0, Get<BordersOffset>("Borders").mat.mainTextureOffset.x);
    }

    [Fact]
    public void FieldOfViewAndAberrationFollowTheSpeed()
    {
        Load(2);
        Camera cam = Camera.main;
        PostProcessingProfile profile = cam.GetComponent<PostProcessingBehaviour>().profile;
        Assert.Equal(60, cam.fieldOfView);
        Do("axis Vertical 0.375", "wait 2");
        // 90 lies halfway between the resting 60 and the 120 reached at full input.
        Assert.Equal(90, cam.fieldOfView, 3);
        Assert.Equal(0.5f, profile.chromaticAberration.settings.intensity, 3);
        Do("axis Vertical 1", "wait 4");
        Assert.Equal(120, cam.fieldOfView);
    }

    [Fact]
    public void SlidersColourTheDashboard()
    {
        Load(2);
        Do("call SliderR set_value 0.2", "call SliderG set_value 0.5", "call SliderB set_value 0.8");
        Assert.Equal(new Color(0.2f, 0.5f, 0.8f), Get<Image>("Speedometer").color);
        Assert.Equal(new Color(0.2f, 0.5f, 0.8f), Get<Image>("Tachometer").color);
    }

    [Fact]
    public void FlyCameraLooksFliesAndSlides()
    {
        Load(2);
        Transform fly = GameObject.Find("FlyCamera").transform;
        Assert.False(fly.GetComponent<PostProcessingBehaviour>().profile.motionBlur.enabled);
        PhysicMaterial material = fly.GetComponent<CapsuleCollider>().material;
        // Zero friction combined by multiplication stays zero against any surface, so the capsule
        // slides along whatever it touches.
        Assert.Equal((0f, 0f, PhysicMaterialCombine.Multiply), (material.dynamicFriction, material.staticFriction, material.frictionCombine));
        float yaw = fly.eulerAngles.y;
        Do("down 1", "axis Mouse X 1", "wait 0.1", "up 1", "axis Mouse X 0");
        Assert.Equal("CursorView", Cursor.current.name);
        Assert.InRange(fly.eulerAngles.y - yaw, 20, 40);
        Vector3 start = fly.position;
        Do("axis Vertical 1", "wait 0.5", "axis Vertical 0");
        // 40 to 60 units in 0.5 s is a forward speed of about 100 units per second.
        Assert.InRange(Vector3.Dot(fly.position - start, fly.forward), 40, 60);
        start = fly.position;
        Do("hold Q", "wait 0.5", "release Q");
        Assert.InRange(start.y - fly.position.y, 45, 55);
        start = fly.position;
        Do("hold E", "wait 0.5", "release E");
        Assert.InRange(fly.position.y - start.y, 45, 55);
    }

    [Fact]
    public void AFlyCameraThatDoesNotCollideStillLooksAndFlies()
    {
        // Loaded without a first frame, so isColliding can be cleared before any update of the fly
        // camera runs.
        EngineLoop.Load(2);
        Transform fly = GameObject.Find("FlyCamera").transform;
        fly.GetComponent<FlyCamera>().isColliding = false;
        Do("down 1", "axis Mouse X 1", "wait 0.1", "up 1", "axis Mouse X 0", "axis Vertical 1", "wait 0.5");
        Assert.Null(fly.GetComponent<CapsuleCollider>());
        Assert.NotEqual(0, fly.eulerAngles.y);
        // Distance is measured from (0, 5, -10), which this test takes as the fly camera's start.
        Assert.InRange(Vector3.Dot(fly.position - new Vector3(0, 5, -10), fly.forward), 40, 60);
    }
}
