/*
 * Drives one launch from the start logo. A collision with the player freezes the player on the
 * logo and plays the cut. ResumeMovement then gives the upward push and starts the lava, the
 * camera and the notifications. Destroy removes the logo.
 */
using UnityEngine;
using Xunit;

public class LevelStartTests : GameTest
{
    [Fact]
    public void CuttingTheLogoLaunchesThePlayer()
    {
        GameScene scene = StartScene();
        PlayerData.Instance.activeQuantity[ActiveType.Magnet] = 1;
        // Disabled here so the later check proves that ResumeMovement turns it back on.
        scene.camera.GetComponent<SmoothCamera>().enabled = false;
        GameObject logo = new GameObject("Logo");
        logo.transform.position = new Vector3(3, 5, 0);
        logo.AddComponent<BoxCollider2D>();
        logo.AddComponent<Animator>();
        logo.AddComponent<AudioSource>();
        logo.AddComponent<StartLevel>();
        // One frame lets the new components start before the collision arrives.
        Engine.Step(frameTime);

        // The collision is delivered as a message with the player as its other object, without any
        // physics contact.
        logo.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = scene.player });

        Assert.True(scene.manager.logoBreaked);
        Assert.True(scene.manager.activeButton1.gameObject.activeSelf);
        Assert.False(scene.manager.activeButton2.gameObject.activeSelf);
        Rigidbody2D body = scene.player.GetComponent<Rigidbody2D>();
        Assert.True(body.isKinematic);
        Assert.Equal(new Vector3(3, 5, 0).ToString(), scene.player.transform.position.ToString());
        Assert.False(logo.GetComponent<BoxCollider2D>().enabled);
        Assert.True(logo.GetComponent<Animator>().GetBool("Cut"));
        Assert.True(scene.player.GetComponent<Animator>().GetBool("Attack1"));

        logo.SendMessage("ResumeMovement");

        Assert.True(scene.camera.GetComponent<SmoothCamera>().enabled);
        Assert.False(body.isKinematic);
        // The upward push shows as 3000 of force on the body once it is no longer kinematic.
        Assert.Equal(3000, body.totalForce.y);
        Assert.True(MoveLava.Instance.canMove);
        Assert.True(scene.notifications.canShowAnimation);

        // Risen 40 above the launch position, the camera follows up.
        scene.player.transform.position = new Vector3(3, 45, 0);
        Run(1);
        // Altitude is counted from the launch point: 45 − 5 = 40.
        Assert.Equal(40, scene.manager.altitudeValue);
        Assert.InRange(scene.camera.transform.position.y, 20, 45);

        logo.SendMessage("Destroy");
        // The step lets the removal take effect before Find runs.
        Engine.Step(frameTime);
        Assert.Null(GameObject.Find("Logo"));
    }
}
