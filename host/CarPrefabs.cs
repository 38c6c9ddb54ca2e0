// Host: one car prefab per car of GameSettings, registered in Resources where GameSettings loads it.
using EVP;
using UnityEngine;

namespace Host
{
    public static class CarPrefabs
    {
        /// <summary>Registers the prefabs not registered yet (they are assets: Engine.Reset() keeps them).</summary>
        public static void Register()
        {
            // Each car setting yields at most one prefab, and it is stored under carPrefabsPath
            // plus the setting's name, the same path the skip check below reads.
            foreach (GameSettings.CarGameSetting setting in GameSettings.GetCarSettings())
            {
                // The lambda passed to BuildAsset captures this local copy, so Make sees the
                // setting of the current iteration.
                GameSettings.CarGameSetting s = setting;
                // A prefab already loadable at this path is left alone, so a repeated Register
                // adds only the cars still missing.
                if (Resources.Load<GameObject>(GameSettings.carPrefabsPath + s.name) != null) continue;
                GameObject prefab = Engine.BuildAsset(() => Make(s));
                Engine.RegisterResource(GameSettings.carPrefabsPath + s.name, prefab);
            }
        }

        /// <summary>A prefab (an asset: no scene, no Update) with the car's parts, as the editor's prefab holds them.</summary>
        static GameObject Make(GameSettings.CarGameSetting setting)
        {
            // Make takes the car's whole shape from the setting: its name, class and police flag;
            // every other number here is the same for all cars.
            GameObject go = Build.Go(setting.name);
            go.layer = LayerMask.NameToLayer("Vehicle");
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.mass = 1400f;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 0.75f, 0f);
            // With a center height of 0.75 and a height of 1.5, the box's bottom sits at the
            // object's origin (0.75 - 0.75 = 0); it is 2 m wide and 4.5 m long.
            box.size = new Vector3(2f, 1.5f, 4.5f);

            VehicleController controller = go.AddComponent<VehicleController>();
            controller.centerOfMass = Build.Go("CenterOfMass", go.transform, new Vector3(0f, 0.5f, 0f)).transform;
            // Top forward speed grows by 8 per step of the class's enum value: a value of 0 gives
            // 30, and a value of 2 gives 30 + 16 = 46.
            controller.maxSpeedForward = 30f + 8f * (int)setting.carClass;

            Car car = go.AddComponent<Car>();
            car.controller = controller;
            car.carClass = setting.carClass;
            car.isPoliceCar = setting.isPoliceCar;
            car.effects = new GameObject[0];
            // All four AI components are handed the same VehicleController that Car holds.
            car.policeAI = go.AddComponent<VehiclePoliceAI>();
            car.policeAI.controller = controller;
            car.thiefAI = go.AddComponent<VehicleThiefAI>();
            car.thiefAI.controller = controller;
            car.raceDriverAI = go.AddComponent<VehicleRaceDriverAI>();
            car.raceDriverAI.controller = controller;
            car.ntTestAI = go.AddComponent<VehicleNetworkTestAI>();
            car.ntTestAI.controller = controller;
            car.mapMarker = go.AddComponent<MapMarker>();
            car.photonView = go.AddComponent<PhotonView>();
            car.carPhotonViewManager = go.AddComponent<CarPhotonViewController>();
            // The PhotonView is given the car's view controller as an observed component.
            car.photonView.ObservedComponents.Add(car.carPhotonViewManager);
            car.agent = Build.Go("Agent", go.transform).transform;
            // A z of 2.25 is half the box's 4.5 m length, so the sensor sits at the car's front
            // face.
            car.positionSensorTransform = Build.Go("PositionSensor", go.transform, new Vector3(0f, 0.5f, 2.25f)).transform;

            // Only police cars get a siren and lights; for the others policeSiren and policeLights
            // stay unassigned.
            if (setting.isPoliceCar)
            {
                GameObject siren = Build.Go("PoliceSiren", go.transform, new Vector3(0f, 1.6f, 0f));
                // The siren loops a three-second silent clip, and Build.Audio turns off playing on
                // awake.
                car.policeSiren = Build.Audio(siren, 3f, true);
                car.policeLights = Build.Go("PoliceLights", go.transform, new Vector3(0f, 1.6f, 0f));
                car.policeLights.AddComponent<Light>().color = Color.blue;
                // The lights' object is built switched off.
                car.policeLights.SetActive(false);
            }
            return go;
        }
    }
}
