// Stand-in for the DevExpress UI library (not served here): DevExpress.Utils image collection, filled from a designer's image stream.
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly ImageList list = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

        public ImageCollection(IContainer container)
        {
            container.Add(this);
        }

        public ImageList.ImageCollection Images => list.Images;

        /// <summary>Setting it replaces the images with those the stream holds.</summary>
        public ImageCollectionStreamer ImageStream
        {
            set
            {
                Images.Clear();
                if (value == null)
                    return;
                if (value.Images.Length > 0)
                    list.ImageSize = value.Images[0].Size;
                foreach (Image image in value.Images)
                    Images.Add(image);
            }
        }

        /// <summary>Puts the image, under the name, at the index (the resource type only names where it came from).</summary>
        public void InsertImage(Image image, string name, System.Type resourceType, int index)
        {
            var images = new System.Collections.Generic.List<Image>();
            var keys = new System.Collections.Generic.List<string>();
            for (int i = 0; i < Images.Count; i++)
            {
                images.Add(Images[i]);
                keys.Add(Images.Keys[i]);
            }
            images.Insert(index, image);
            keys.Insert(index, name);
            Images.Clear();
            for (int i = 0; i < images.Count; i++)
                Images.Add(keys[i], images[i]);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// The images of a collection as the designer stores them: one picture (PNG) holding the
    /// square images side by side, each as wide as the picture is high.
    /// </summary>
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        internal ImageCollectionStreamer(byte[] data)
        {
            using (var strip = new Bitmap(new MemoryStream(data)))
            {
                int size = strip.Height;
                Images = new Image[size == 0 ? 0 : strip.Width / size];
                for (int i = 0; i < Images.Length; i++)
                    Images[i] = strip.Clone(new Rectangle(i * size, 0, size, size), strip.PixelFormat);
            }
        }

        internal Image[] Images { get; }
    }

    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            return sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is byte[] data ? new ImageCollectionStreamer(data) : base.ConvertFrom(context, culture, value);
        }
    }
}
