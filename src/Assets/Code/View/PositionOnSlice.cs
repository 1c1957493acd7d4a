/*
 * Places and orients this object on its player's slice of a circular table each frame. The seat
 * count divides 360 degrees into slices, and the parent PlayerUI's index picks which slice this
 * is. Curves in the data asset, sampled at that slice angle, adjust the radius and the angle
 * within the slice. The resulting polar coordinates become a local position on the table plane.
 */
namespace Assets.Code.View {
  using Assets.Code.Manager;
  using Assets.Code.Model.UI;
  using Sirenix.OdinInspector;
  using UnityEngine;

  public class PositionOnSlice : MonoBehaviour {
    public PlayerUI PlayerUI;
    public float playerAngle = 0.0f;

    [InlineEditor(InlineEditorModes.GUIOnly)]
    public DataPositionOnSlice Data;

    private void Reset() {
      this.PlayerUI = transform.GetComponentInParent<PlayerUI>();
    }
    public void Update() {
      // Stays 0 outside play mode or when no seats exist, so the early return also keeps the
      // division below from running with zero.
      float nbPlayer = 0;
      if (Application.isPlaying) {
        if (GameplayManager.GameplayLogic?.GameState?.PlayerSeats?.Count > 0) {
          nbPlayer = GameplayManager.GameplayLogic.GameState.PlayerSeats.Count;
        }
      }
      if (nbPlayer == 0)
        return;
      float angle = 360 / nbPlayer;
      this.playerAngle = angle * this.PlayerUI.Index;
      // Wraps into the range -180 to 180 so the curves are sampled on a signed angle; e.g. 4 seats
      // at index 3 give 90 * 3 = 270, which becomes -90.
      if (playerAngle >= 180.0f) {
        playerAngle -= 360f;
      }
      float radius = Data.RadiusPerAngle.Evaluate(playerAngle);
      float currentPercentAngle = Data.PercentAnglePerPerAngle.Evaluate(playerAngle);
      // The angle within the slice is a fraction of half the slice width. For example, 4 seats
      // give a 90 degree slice, so a combined fraction of 1 yields 45 degrees.
      float radian = Mathf.Deg2Rad * (Data.PercentAngle + currentPercentAngle) * angle / 2.0f;


      transform.localPosition = Data.OffsetPosition +
      new Vector3(((GameView)GameViewManager.GameView).RadiusExtern * (Data.PercentRadius + radius) * Mathf.Cos(radian),
      0,
      ((GameView)GameViewManager.GameView).RadiusExtern * (Data.PercentRadius + radius) * Mathf.Sin(radian));
      if (Data.LookToCenter) {
        transform.LookAt(Vector3.zero, transform.root.up);
      }
      else if (Data.LookToPlayer) {
        transform.LookAt(new Vector3(transform.position.x, transform.position.y, -7), transform.root.up);
      }
      else {
        transform.localRotation = Quaternion.Euler(Data.OffsetRotation);
      }
    }
  }
}
