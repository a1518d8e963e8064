// Plays Unity's part: builds a small scene, fills a ScenePlacement as the scene loader would,
// moves the objects as play would, then puts them back with ResetPlacement().
using System;
using System.Reflection;
using PeldaTo;
using UnityEngine;

// The crate gets an offset position and a Rigidbody, the lamp a non-identity rotation and the tree
// a scale of 2, so each part of the reset shows in the output.
var crate = new GameObject("crate");
crate.transform.localPosition = new Vector3(1, 0, 2);
var body = crate.AddComponent<Rigidbody>();
(body.mass, body.drag, body.constraints) = (5, 0.5f, RigidbodyConstraints.FreezeRotation);
var lamp = new GameObject("lamp");
lamp.transform.localRotation = new Quaternion(0, 0.70710677f, 0, 0.70710677f);
var tree = new GameObject("tree");
tree.transform.localScale = new Vector3(2, 2, 2);
var objs = new[] { crate, lamp, tree };
var placement = new GameObject("placement").AddComponent<ScenePlacement>();
// T is given as Placement, so the hidden fields are looked up on that type rather than on
// ScenePlacement; crate and lamp form one listed group, tree the generated one.
Set<Placement>(placement, "m_placementGroups", new[] { Record(crate, lamp) });
Set<Placement>(placement, "m_generatedPlacementGroup", Record(tree));

// Moves every object off its recorded pose, so the printout shows only what the reset wrote back.
foreach (var obj in objs)
{
    obj.transform.localPosition = new Vector3(9, -4, 9);
    obj.transform.localRotation = new Quaternion(1, 0, 0, 0);
    obj.transform.localScale = new Vector3(3, 3, 3);
}
placement.ResetPlacement();

foreach (var obj in objs)
    Console.WriteLine($"{obj.name}: {obj.transform.localPosition} {obj.transform.localRotation} {obj.transform.localScale}");
var rb = crate.GetComponent<Rigidbody>();
// rb != body tells whether the reset left a different component on the crate; the mass, drag and
// constraints set earlier show whether its settings carried over.
Console.WriteLine($"crate body: new {rb != body}, mass {rb.mass}, drag {rb.drag}, " +
                  $"constraints {rb.constraints}, asleep {rb.IsSleeping()}");

var reference = ScriptableObject.CreateInstance<ReferenceObject>();
Set(reference, "m_obj", lamp);
Console.WriteLine($"reference points at: {reference.obj.name}");

// Records the objects' present local transforms, as the scene saved them.
static Placement.PlacementGroup Record(params GameObject[] objs) => new Placement.PlacementGroup
{
    instances = objs,
    positions = Array.ConvertAll(objs, o => o.transform.localPosition),
    rotations = Array.ConvertAll(objs, o => o.transform.localRotation),
    scales = Array.ConvertAll(objs, o => o.transform.localScale),
};

// If T declares no such non-public instance field, GetField returns null and SetValue throws
// NullReferenceException.
static void Set<T>(T target, string field, object value) =>
    typeof(T).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
