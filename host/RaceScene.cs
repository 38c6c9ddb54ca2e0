// Host: builds a challenge race scene (loaded additively over GameScene, north of the city centre): a round
// closed track driven clockwise (direction 1) or anticlockwise (-1), its grid behind the start line for that
// direction, splits round it in order and the start lights.
using FluffyUnderware.Curvy;
using UnityEngine;

namespace Host
{
    public static class RaceSceneBuilder
    {
        public static readonly Vector3 center = new Vector3(0f, 0f, 420f);
        public const float radius = 70f;

        /// <summary>direction must match the ChallengeRace that loads this scene (1 clockwise, -1 anticlockwise).</summary>
        public static void BuildScene(int direction)
        {
            RaceController rc = Build.Add<RaceController>("RaceController");
            rc.track = Build.Add<CurvySpline>("RaceTrack", null, center);
            rc.track.Closed = true;
            for (int i = 0; i < 48; i++) Build.Add<CurvySplineSegment>("RaceTrackCP" + i, rc.track.transform, Point(i * 7.5f, 0f) - center);

            // Six slots in single file behind the start line, 8 m apart, alternating 3 m inside and outside the line.
            rc.gridPositions = new RaceTrackGridPosition[6];
            for (int i = 0; i < 6; i++)
                rc.gridPositions[i] = Slot<RaceTrackGridPosition>("GridPosition" + i, -direction * (6f + rc.gridDistance * i) / radius * Mathf.Rad2Deg, i % 2 == 0 ? -3f : 3f, direction);

            // Splits (the first is the start line): trigger boxes 30 m across the track, 4 m deep.
            rc.splits = new RaceTrackSplit[4];
            for (int i = 0; i < 4; i++)
            {
                RaceTrackSplit split = rc.splits[i] = Slot<RaceTrackSplit>("RaceTrackSplit" + i, i * 90f, 0f, direction);
                BoxCollider box = split.gameObject.AddComponent<BoxCollider>();
                box.size = new Vector3(30f, 6f, 4f);
                split.coll = box;
                split.onEnter = new RaceTrackSplit.RaceTrackSplitEvent();
            }

            RaceSemaphore semaphore = Slot<RaceSemaphore>("RaceSemaphore", 0f, 16f, direction);
            semaphore.raceController = rc;
            semaphore.firstLightsRow = Lights(semaphore, 1);
            semaphore.secondLightsRow = Lights(semaphore, 2);
            semaphore.thirdLightsRow = Lights(semaphore, 3);
        }

        /// <summary>The track's point at angle degrees clockwise from north, offset outward.</summary>
        public static Vector3 Point(float degrees, float offset)
        {
            return center + Quaternion.Euler(0f, degrees, 0f) * Vector3.forward * (radius + offset);
        }

        /// <summary>A component at the track's point, facing the race direction.</summary>
        static T Slot<T>(string name, float degrees, float offset, int direction) where T : Component
        {
            T c = Build.Add<T>(name, null, Point(degrees, offset));
            c.transform.rotation = Quaternion.Euler(0f, 90f * direction + degrees, 0f);
            return c;
        }

        static GameObject[] Lights(RaceSemaphore semaphore, int row)
        {
            return new[] { Build.Go("Light" + row + "L", semaphore.transform, new Vector3(-1f, row, 0f)), Build.Go("Light" + row + "R", semaphore.transform, new Vector3(1f, row, 0f)) };
        }
    }
}
