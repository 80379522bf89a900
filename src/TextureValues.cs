/*
 * Keeps TextureValue entries keyed by Angle in a SortedList, so enumeration, Keys, Values and the
 * positional indexer all follow ascending Angle order. The int-based lookups cast the id to Angle
 * and use the same list. FileName is a separate label that no member here reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorlaVik
{
    public class TextureValues : IEnumerable<KeyValuePair<Angle, TextureValue>>
    {
        private SortedList<Angle, TextureValue> textureValues = new SortedList<Angle, TextureValue>();

        public IEnumerator<KeyValuePair<Angle, TextureValue>> GetEnumerator()
    {
        return textureValues.GetEnumerator();
    }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return textureValues.GetEnumerator();
        }

        public IList<TextureValue> Values
        {
            get { return textureValues.Values; }
        }

        public IList<Angle> Keys
        {
            get { return textureValues.Keys; }
        }

        public string FileName { get; set; }

        /// <summary>
        /// The position counts into the sorted key order, not insertion order. An index outside 0
        /// to Count-1 makes the Keys lookup throw.
        /// </summary>
        public TextureValue this[int index]
        {
            get
            {
                return textureValues[textureValues.Keys[index]];
            }
        }

        public TextureValue this[Angle angle]
        {
            get { return textureValues[angle]; }
        }

        public TextureValue TextureDataByAngleID(int angleId)
        {
            return textureValues[(Angle)angleId];
        }

        public int Count
        {
            get { return textureValues.Count; }
        }

        /// <summary>
        /// Adding an Angle that is already present throws, because SortedList rejects duplicate
        /// keys.
        /// </summary>
        public void Add(Angle angle, TextureValue value)
        {
            textureValues.Add(angle, value);
        }

        public bool Contains(Angle angle)
        {
            return textureValues.Keys.Contains(angle);
        }

        public bool Contains(int angleId)
        {
            return textureValues.Keys.Contains((Angle)angleId);
        }

        public void Clear()
        {
            textureValues.Clear();
        }

    }
}
