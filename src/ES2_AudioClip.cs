using System.ComponentModel;
using UnityEngine;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
    public ES2_AudioClip() : base(typeof(AudioClip)) { key = 25; }

    public override void Write(object data, ES2Writer writer)
    {
        AudioClip instance = (AudioClip)data;

        //The total number of fields saved
        writer.writer.Write((byte)5);

        //Retrieve the data from the object before saving it, we can't pass the object id we need the raw data
        float[] samples = new float[instance.samples * instance.channels];
        // Samples are interleaved, so the buffer holds samples × channels floats, e.g. 44100 × 2 =
        // 88200 for one stereo second.
        instance.GetData(samples, 0);

        // Write order must match Read's cases: name, samples, channels, frequency, then data; the
        // leading count 5 covers these.
        writer.writer.Write(instance.name);
        writer.writer.Write(instance.samples);
        writer.writer.Write(instance.channels);
        writer.writer.Write(instance.frequency);
        writer.Write(samples); //float[] type is already supported so use its write function        
    }

    public override object Read(ES2Reader reader)
    {
        AudioClip instance = null;
        string name = string.Empty;
        int samples = 0;
        int channels = 0;
        int frequency = 0;

        int total = reader.reader.ReadByte();  //The total number of fields saved
        // The clip is built only at the fifth field; a count under 5 returns null.
        for (int i = 0; i < total; i++)
        {
            switch (i)
            {
                case 0:
                    name = reader.reader.ReadString();
                    break;
                case 1:
                    samples = reader.reader.ReadInt32();
                    break;
                case 2:
                    channels = reader.reader.ReadInt32();
                    break;
                case 3:
                    frequency = reader.reader.ReadInt32();
                    break;
                case 4:
                    // Not streamed, so SetData below can fill the whole clip.
                    instance = AudioClip.Create(name, samples, channels, frequency, false);
                    instance.SetData(reader.ReadArray<float>(new ES2_float()), 0);
                    break;
                default: return instance;
            }
        }

        return instance;
    }
}
