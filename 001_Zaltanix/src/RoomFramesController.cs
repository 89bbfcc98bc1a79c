/*
 * Maps a room template id and level to the mesh filters that frame that room. The inspector holds
 * one entry per room type, and each entry holds one mesh-filter list per level. Lookups match
 * RoomType exactly against the template id.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomFramesController : MonoBehaviour
{
    [System.Serializable]
    public class MeshFilterListWrapper
    {
        public List<MeshFilter> MeshFilters;
    }
    [System.Serializable]
    public class RoomFramesByType
    {
        public string RoomType;
        public List<MeshFilterListWrapper> RoomFilters;
    }

    public List<RoomFramesByType> RoomFramesByTypeList;

    public List<MeshFilter> GetFramesByRoomType(string templateId, int roomLevel)
    {
        RoomFramesByType frameList = GetFrameList(templateId);
        if (frameList != null)
        {
            // Levels past the last configured list use the last one; with three lists, level 5
            // reads index 2.
            if (roomLevel >= frameList.RoomFilters.Count)
            {
                roomLevel = frameList.RoomFilters.Count - 1;
            }
            return frameList.RoomFilters[roomLevel].MeshFilters;
        }
        else
        {
            Debug.Log("templateId " + templateId + " doesn't exist in FrameController list!");
        }
        return null;
    }

    private RoomFramesByType GetFrameList(string templateId)
    {
        // Returns the first entry whose RoomType matches, or null, which the caller logs and
        // returns as null.
        return RoomFramesByTypeList.Find(x => x.RoomType == templateId);
    }

}
