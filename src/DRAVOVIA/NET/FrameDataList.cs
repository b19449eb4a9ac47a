/*
 * Reassembles frames that arrive split into numbered pieces: each piece is placed into a slot
 * array for its frame number, and a frame counts as finished once every slot is filled.
 * FrameDataList keeps these frames under one lock, shared by the threads that add and read them.
 * It drops pieces older than the oldest frame it holds and discards older unfinished frames
 * whenever a newer one completes. getData hands back only the oldest frame, and only once it is
 * finished, so readers poll it until it returns non-null.
 */
using System.Collections.Generic;
using System;
using System.IO;

namespace DRAVOVIA.NET
{
    public class FrameDataList
    {
        /// <summary>
        /// Maps each frame number to its partly or fully received frame; every method locks on this
        /// dictionary.
        /// </summary>
        private Dictionary<int, FrameData> frams = new Dictionary<int, FrameData>();

        public FrameDataList() { }

        public void addFram(int currentFrame, int count, int index, byte[] data)
        {
            lock (frams)
            {
                int min = int.MaxValue;
                foreach(int key in frams.Keys)
                {
                    if (min > key)
                    {
                        min = key;
                    }
                }
                // A piece for a frame older than the oldest held one is dropped; an empty
                // dictionary leaves min at int.MaxValue, so any piece is accepted.
                if (currentFrame < min && min != int.MaxValue)
                {
                    return;
                }
                FrameItemData fid = new FrameItemData();
                fid.CurrentFrame = currentFrame;
                fid.Count = count;
                fid.Index = index;
                fid.Data = data;
                if (!frams.ContainsKey(currentFrame))
                {
                    frams.Add(currentFrame, new FrameData());
                }
                FrameData fd = frams[currentFrame];
                fd.add(fid);
                // Once a frame completes, older unfinished frames can no longer be delivered in
                // order, so they are removed; older finished ones stay for getData.
                if (fd.isFinished)
                {
                    int history = currentFrame;
                    List<int> wait_for_remove = new List<int>();
                    foreach (int key in frams.Keys)
                    {
                        if (history > key && !frams[key].isFinished)
                        {
                            wait_for_remove.Add(key);
                        }
                    }
                    foreach (int key in wait_for_remove)
                    {
                        frams.Remove(key);
                    }
                }
            }
        }
        
        public void cleanData()
        {
            lock (frams)
            {
                frams.Clear();
            }
        }

        public byte[] getData() {
            lock (frams)
            {
                int min = int.MaxValue;
                foreach (int key in frams.Keys)
                {
                    if (min > key)
                    {
                        min = key;
                    }
                }
                if (min == int.MaxValue)
                {
                    return null;
                }
                // An unfinished oldest frame blocks newer ones here until a newer frame completes
                // and addFram removes it.
                if (frams[min].isFinished)
                {
                    byte[] data = frams[min].getData();
                    frams.Remove(min);
                    return data;
                }
                return null;
            }
        }
    }

    public class FrameData
    {
        public bool isFinished = false;
        private FrameItemData[] frams;

        public FrameData() { }

        public void add(FrameItemData fid)
        {
            if (fid.Count < 1 || fid.Index < 1 || fid.Index > fid.Count)
            {
                return;
            }
            if (frams == null)
            {
                frams = new FrameItemData[fid.Count];
            }
            if (fid.Index > frams.Length)
            {
                return;
            }
            frams[fid.Index - 1] = fid;
            isFinished = true;
            foreach (FrameItemData f in frams)
            {
                if (f == null)
                {
                    isFinished = false;
                    break;
                }
            }
        }

        public byte[] getData() {
            if (!isFinished)
            {
                return null;
            }
            MemoryStream ms = new MemoryStream();
            foreach(FrameItemData f in frams)
            {
                // The payload starts after Data[0] id bytes plus seven header bytes, so an id
                // length of 0 gives a start of 7; count - 1 leaves out the trailing terminator
                // byte.
                int startIndex = (int)(f.Data[0]) + 7;
                int count = f.Data.Length - startIndex;
                ms.Write(f.Data, startIndex, count - 1);
            }
            return ms.ToArray();
        }
    }

    public class FrameItemData
    {
        public int CurrentFrame;
        public int Count;
        public int Index;
        public byte[] Data;
    }
}
