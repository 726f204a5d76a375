using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 스폰 위치를 지정하는 로직
/// </summary>
public static class SpawnCalculator
{
    public static List<Vector3> FindSpawnablePositions()
    {
        float unit = 4.0f;
        float[] xFlags = {1, -1, 1, -1};
        float[] zFlags = {1, 1, -1, -1};
        float radius = 3f;

        List<Vector3> candidates = new List<Vector3>();

        // Shrinks the ground-check radius by 1 each pass, from 3 down to 0, until at least 15
        // positions are found; a position that an earlier pass found is not added again.
        while (candidates.Count < 15 && radius >= 0) {
            for (int x = 0; x < 20; x++) {
                for (int z = 0; z < 20; z++) {
                    // The origin is tried once because mirroring it would repeat the same point.
                    if (x == 0 && z == 0) {
                        float tx = x * unit;
                        float tz = z * unit;
                        var hasGround = hasGroundByRadius(tx, tz, radius);

                        if (!hasGround)
                            continue;

                        RaycastHit hitInfo;
                        Physics.Raycast(new Vector3(tx, 15, tz), Vector3.down, out hitInfo, 16f, Physics.AllLayers, QueryTriggerInteraction.Ignore);
                        // Spawns 3 units above the ground hit so trucks drop onto the floor
                        // instead of clipping into it.
                        Vector3 hitPoint = hitInfo.point + Vector3.up * 3;
                        if (!candidates.Contains(hitPoint))
                            candidates.Add(hitPoint);
                        continue;
                    }

                    // Every grid point but the origin is mirrored into all four quadrants, so a
                    // 4-unit grid covers 76 by 76 units around the origin.
                    for (int i = 0; i < xFlags.Length; i++) {
                        float ti = x * unit * xFlags[i];
                        float tj = z * unit * zFlags[i];
                        var hasGround = hasGroundByRadius(ti, tj, radius);

                        if (!hasGround)
                            continue;

                        RaycastHit hitInfo;
                        Physics.Raycast(new Vector3(ti, 15, tj), Vector3.down, out hitInfo, 16f, Physics.AllLayers, QueryTriggerInteraction.Ignore);
                        Vector3 hitPoint = hitInfo.point + Vector3.up * 3;
                        if (!candidates.Contains(hitPoint))
                            candidates.Add(hitPoint);
                    }
                }
            }

            radius--;
        }

        // Throws instead of returning empty because ConsumeSpawnPos cannot work with no positions.
        if (candidates.Count <= 0)
            throw new System.Exception("Can't find candidates! you must check the ground collider!");

        return candidates;
    }

    private static bool hasGroundByRadius(float tx, float tz, float radius)
    {
        var hasGround = true;
        // Tests the centre and four diagonal corners at the given radius; any missing ground
        // rejects the point.
        float[] xFlags = {0, 1, -1, 1, -1};
        float[] zFlags = {0, 1, 1, -1, -1};

        for (int i = 0; i < xFlags.Length; i++) {
            Vector3 rayOrigin = new Vector3(
                                    tx + (radius * xFlags[i]),
                                    15,
                                    tz + (radius * zFlags[i])
                                );
            // Casts from height 15 for 16 units, so ground must lie between y -1 and 15.
            var groundHit = Physics.Raycast(rayOrigin, Vector3.down, 16f, Physics.AllLayers, QueryTriggerInteraction.Ignore);

            if (!groundHit) {
                hasGround = false;
            }
        }

        return hasGround;
    }
}
