// Host: builds TestScene's objects and fields as the editor's scene would hold them: ground, test car, click point.
using UnityEngine;

namespace Host
{
    public static class TestSceneBuilder
    {
        public static void BuildScene()
        {
            Build.MainCamera(new Vector3(0f, 20f, -20f), Vector3.zero);
            // The ground's top is at y 0, on the Default layer.
            Build.Add<BoxCollider>("Ground", null, new Vector3(0f, -0.5f, 0f)).size = new Vector3(500f, 1f, 500f);

            GameObject prefab = Resources.Load<GameObject>(GameSettings.carPrefabsPath + GameSettings.GetCarSettings()[0].name);
            Car car = Object.Instantiate(prefab).GetComponent<Car>();
            car.name = "TestCar";
            Build.Add<VehicleETCInput>("VehicleETCInput").target = car.controller;
            Build.Add<TestScene>("TestScene").testCar = car;

            ClickPoint click = Build.Add<ClickPoint>("ClickPoint");
            click.layerMask = LayerMask.GetMask("Default");
            click.eventType = ClickPoint.ButtonEventType.Down;
            click.targetObject = Build.Go("ClickTarget").transform;
            click.OnHit = new ClickPoint.ClickPointEvent();
        }
    }
}
