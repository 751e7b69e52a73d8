/*
 * Describes a 3D graph template for XML serialization: one channel identifier per axis, each built
 * from four numeric fields.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// The root element and its type sit in this XML namespace, so input documents must use it to
/// deserialize.
/// </summary>
[XmlTypeAttribute(Namespace="Graph3dTemplateSchema")]
[XmlRootAttribute(Namespace="Graph3dTemplateSchema", IsNullable=false)]
public class Graph3dTemplate {

    public Graph3dChannelIDType XAxisID;

    public Graph3dChannelIDType YAxisID;

    public Graph3dChannelIDType ZAxisID;
}
[XmlTypeAttribute(Namespace="Graph3dTemplateSchema")]
public class Graph3dChannelIDType {

    public ushort DeviceType;

    public byte Index;

    public ushort ChannelType;

    public uint DeviceChannel;
}
