// Host: builds CityScene (loaded additively by Gameplay): ground, buildings, traffic lights, bounding walls.
using UnityEngine;

namespace Host
{
    public static class CitySceneBuilder
    {
        /// <summary>
        /// Builds the ground first, then the buildings, the traffic lights and the walls. Gameplay
        /// is looked up once, when this runs, so the walls report to it only if a Gameplay is
        /// already loaded; otherwise they get an empty event.
        /// </summary>
        public static void BuildScene()
        {
            // The ground is 1 m thick and centred at y -0.5, so its top is at y 0. It spans x -400
            // to 400 and z -300 to 600.
            Box("Ground", new Vector3(0f, -0.5f, 150f), new Vector3(800f, 1f, 900f), "Ground", false);
            // Buildings beside the road (x = 0), clear of the patrol circuit's stretch so police can see it.
            float[] rows = { -30f, 30f, 230f, 290f };
            for (int i = 0; i < rows.Length; i++)
            {
                // Each building is 12 m wide at x ±25, so its inner face is at x ±19.
                Box("BuildingL" + i, new Vector3(-25f, 10f, rows[i]), new Vector3(12f, 20f, 20f), "Building", false);
                Box("BuildingR" + i, new Vector3(25f, 10f, rows[i]), new Vector3(12f, 20f, 20f), "Building", false);
            }

            TrafficLights lights = Build.Add<TrafficLights>("TrafficLights", null, new Vector3(8f, 5f, 40f));
            lights.mode = TrafficLights.Mode.IntermitentYellow;
            lights.yellowLights = new[] { Build.Add<LensFlare>("YellowLight1", lights.transform), Build.Add<LensFlare>("YellowLight2", lights.transform) };

            // Bounding walls round the city: whatever enters one has left the play area.
            Gameplay gameplay = Object.FindObjectOfType<Gameplay>();
            // Each wall is 20 m thick and lies just outside one edge of the ground. For example,
            // the north wall at z 610 spans z 600 to 620. The north and south walls are 840 m
            // long, so they cover the corners.
            Vector3[] centers = { new Vector3(0f, 0f, 610f), new Vector3(0f, 0f, -310f), new Vector3(410f, 0f, 150f), new Vector3(-410f, 0f, 150f) };
            Vector3[] sizes = { new Vector3(840f, 60f, 20f), new Vector3(840f, 60f, 20f), new Vector3(20f, 60f, 900f), new Vector3(20f, 60f, 900f) };
            for (int i = 0; i < centers.Length; i++)
            {
                BoundingTrigger bound = Box("BoundingTrigger" + i, centers[i], sizes[i], "Default", true).gameObject.AddComponent<BoundingTrigger>();
                bound.onTrigger = new BoundingTrigger.BoundingTriggerEvent();
                if (gameplay != null) bound.onTrigger.AddListener(gameplay.OnBoundingTrigger);
            }
        }

        /// <summary>
        /// A BoxCollider on its own scene-root object, placed at center.
        /// </summary>
        static BoxCollider Box(string name, Vector3 center, Vector3 size, string layer, bool trigger)
        {
            BoxCollider box = Build.Add<BoxCollider>(name, null, center);
            box.gameObject.layer = LayerMask.NameToLayer(layer);
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }
    }
}
