/*
 * Drives a blowing-snow particle system that trails player A through the storm section of the snow
 * level. Start caches both player transforms and the z positions of five named scene markers
 * (storm start and end, and three circle marks), then switches emission off. Each Update, while
 * time is not stopped and the wind speed is nonzero, it places and rotates the emitter upwind of
 * player A inside stage V's storm band. It also sets the start color's alpha from how far player A
 * is past the nearest circle mark or the storm start. While time is stopped, it fades out the
 * particles already alive instead.
 */
using UnityEngine;

public class BlowingWindFollowChar : MonoBehaviour {
    Vector3 originPosition;

    readonly int playerA = 0;
    readonly int playerB = 1;
    /// <summary>
    /// Indexed by playerA and playerB and filled in Start.
    /// </summary>
    Transform[] playerTr = new Transform[2];

    Transform TempRotation;
    public float OffsetX;
    public float OffsetZ;

    float StormStartMark;
    float StormEndMark;

    void Start() {
        originPosition = transform.position;

        this.playerTr[playerA] = Utility.GetATr();
        this.playerTr[playerB] = Utility.GetBTr();

        // GameObject.Find returns null when no object has the name, so the scene needs every
        // marker looked up here or Start throws on .transform.
        StormStartMark = GameObject.Find("StormStartMark").transform.position.z;
        StormEndMark = GameObject.Find("StormEndMark").transform.position.z;
        transform.GetComponent<ParticleSystem>().enableEmission = false;
        originalColor = transform.GetComponent<ParticleSystem>().startColor;
        Circle1Mark = GameObject.Find("Circle1Mark").transform.position.z;
        Circle2Mark = GameObject.Find("Circle2Mark").transform.position.z;
        Circle3Mark = GameObject.Find("Circle3Mark").transform.position.z;
    }
    float Circle1Mark;
    float Circle2Mark;
    float Circle3Mark;

    bool aroundCircle = false;
    Color originalColor;

    void Update() {
        if (!SnowLevelActiveSymbol.SnowLevelTimeStop && SnowLevelManager.windSpeed != 0f) {
            if (CharacterManager.gameStage == CharacterManager.STAGE.V
                && playerTr[playerA].position.z > StormStartMark
                && playerTr[playerA].position.z < StormEndMark) {
                transform.GetComponent<ParticleSystem>().enableEmission = true;
                // The offset is perpendicular to the wind. With windDirectionY = 0 the angle is
                // 90°, so cos is 0 and sin is 1: x equals player A's x, and z is player A's z
                // minus 30 plus OffsetX.
                transform.position = new Vector3(playerTr[playerA].position.x - OffsetX * Mathf.Cos((SnowLevelManager.windDirectionY + 90f) * Mathf.Deg2Rad), transform.position.y, playerTr[playerA].position.z - 30 + OffsetX * Mathf.Sin((SnowLevelManager.windDirectionY + 90f) * Mathf.Deg2Rad));
                // Yaw uses the same wind angle plus 90°, so the emitter faces along the offset
                // direction computed above.
                transform.rotation = Quaternion.Euler(0f, SnowLevelManager.windDirectionY + 90, 0f);
            }
            else if (playerTr[playerA].position.z < StormStartMark + 200f) {
                // Outside the band, emission is switched off only while player A is below
                // StormStartMark + 200. Further along, including past StormEndMark, the previous
                // emission setting is left unchanged.
                transform.GetComponent<ParticleSystem>().enableEmission = false;
            }

            // The first matching range wins, and the ranges are checked from circle 3 down to
            // circle 1.
            if (playerTr[playerA].position.z > Circle3Mark + 45f
                && playerTr[playerA].position.z < StormEndMark) {
                if (!SnowLevelCircleManager.Circle3Unlocked) {
                    // Alpha grows with the distance past the mark: 45 units past Circle3Mark gives
                    // 45/80 ≈ 0.56, and 80 units gives 1.
                    GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, (playerTr[playerA].position.z - Circle3Mark) / 80f);
                }
                else {
                    // Once this circle is unlocked, newly emitted snow near it is fully
                    // transparent.
                    GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, 0);
                }
            }
            else if (playerTr[playerA].position.z > Circle2Mark + 25f
                && playerTr[playerA].position.z < Circle2Mark + 200f) {
                aroundCircle = true;
                if (!SnowLevelCircleManager.Circle2Unlocked) {
                    GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, (playerTr[playerA].position.z - Circle2Mark) / 80f);
                }
                else {
                    GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, 0);
                }

            }
            else if (playerTr[playerA].position.z > Circle1Mark + 20f
                && playerTr[playerA].position.z < Circle1Mark + 200f) {
                aroundCircle = true;
                if (!SnowLevelCircleManager.Circle1Unlocked) {
                    GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, (playerTr[playerA].position.z - Circle1Mark) / 80f);
                }
                else {
                    GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, 0);
                }

            }
            else {
                // Outside every circle range, alpha ramps linearly from 0.1 at StormStartMark to
                // 0.3 at StormEndMark while the current RGB is kept. Halfway between the marks
                // gives 0.2.
                GetComponent<ParticleSystem>().startColor = new Color(GetComponent<ParticleSystem>().startColor.r, GetComponent<ParticleSystem>().startColor.g, GetComponent<ParticleSystem>().startColor.b, 0.1f + (playerTr[playerA].position.z - StormStartMark) / (StormEndMark - StormStartMark) * (0.3f - 0.1f));
            }
            // This runs after the placement above, so a finished blizzard overrides emission that
            // was turned on this same frame.
            if (SnowLevelManager.SnowBlizzardFinished) {
                transform.GetComponent<ParticleSystem>().enableEmission = false;
            }
        }
        else if (SnowLevelActiveSymbol.SnowLevelTimeStop) {
            transform.GetComponent<ParticleSystem>().enableEmission = false;
            // The buffer is one larger than particleCount. GetParticles returns how many particles
            // it actually copied, and only that many are edited and written back.
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[gameObject.GetComponent<ParticleSystem>().particleCount+1];
            int count = gameObject.GetComponent<ParticleSystem>().GetParticles(particles);

            for (int i = 0; i < count; i++)
            {
                // Each particle's alpha drops by deltaTime/3 per frame, so a fully opaque particle
                // fades out in about 3 seconds.
                if (particles[i].color.a > 0)
                    particles[i].color -= new Color(0, 0, 0, Time.deltaTime / 3);
            }

            gameObject.GetComponent<ParticleSystem>().SetParticles(particles, count);
        }
        else
        {
            // Zero wind without a time stop hides the effect by disabling emission and zeroing the
            // start alpha.
            transform.GetComponent<ParticleSystem>().enableEmission = false;
            GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, 0);
        }
    }
}
