using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "1.1.4322.573")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GraphTemplateSchema")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="GraphTemplateSchema", IsNullable=false)]
public class GraphTemplate
{

    private GraphSettingsType graphSettingsField;

    private AxisSetingsType[] axisSetingsField;

    public GraphSettingsType GraphSettings
    {
        get
        {
            return this.graphSettingsField;
        }
        set
        {
            this.graphSettingsField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("AxisSetings")]
    public AxisSetingsType[] AxisSetings
    {
        get
        {
            return this.axisSetingsField;
        }
        set
        {
            this.axisSetingsField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "1.1.4322.573")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="GraphTemplateSchema")]
public class GraphSettingsType {

    private bool showCursorField;

    private bool manualMinMaxField;

    private bool displayNegativeField;

    private bool lockAxesField;

    private int numGraphsField;

    private int mouseModeField;

    private int smoothingField;

    private string topTitleField;

    private string bottomTitleField;

    private int renderEngineField;

    private bool antiAliasTextField;

    private bool antiAliasGraphicsField;

    private bool displayMaxValuesField;
    
    private bool displayMinValuesField;
    
    private bool displayAvgValuesField;
    
    private bool displayConditionsField;
    
    private bool displayRunNameField;

    private bool displayTitleField;

    private double preferedMinForAFRField;

    private double preferedMaxForAFRField;

    private double preferedMinForLambdaField;

    private double preferedMaxForLambdaField;
    public GraphSettingsType()
    {
        displayMaxValuesField = false;
        displayMinValuesField = false;
        displayAvgValuesField = false;
        displayConditionsField = false;
        displayRunNameField = false;
        displayTitleField = false;
        preferedMinForAFRField = 10;
        preferedMaxForAFRField = 18;
        preferedMinForLambdaField = 0.8;
        preferedMaxForLambdaField = 1.2;
    }

    public bool ShowCursor
    {
        get
        {
            return this.showCursorField;
        }
        set
        {
            this.showCursorField = value;
        }
    }

    public bool ManualMinMax
    {
        get
        {
            return this.manualMinMaxField;
        }
        set
        {
            this.manualMinMaxField = value;
        }
    }

    public bool DisplayNegative
    {
        get
        {
            return this.displayNegativeField;
        }
        set
        {
            this.displayNegativeField = value;
        }
    }

    public bool LockAxes
    {
        get
        {
            return this.lockAxesField;
        }
        set
        {
            this.lockAxesField = value;
        }
    }

    public int NumGraphs
    {
        get
        {
            return this.numGraphsField;
        }
        set
        {
            this.numGraphsField = value;
        }
    }

    public int MouseMode
    {
        get
        {
            return this.mouseModeField;
        }
        set
        {
            this.mouseModeField = value;
        }
    }

    public int Smoothing
    {
        get
        {
            return this.smoothingField;
        }
        set
        {
            this.smoothingField = value;
        }
    }

    public string TopTitle
    {
        get
        {
            return this.topTitleField;
        }
        set
        {
            this.topTitleField = value;
        }
    }

    public string BottomTitle
    {
        get
        {
            return this.bottomTitleField;
        }
        set
        {
            this.bottomTitleField = value;
        }
    }

    public int RenderEngine
    {
        get
        {
            return this.renderEngineField;
        }
        set
        {
            this.renderEngineField = value;
        }
    }

    public bool AntiAliasText
    {
        get
        {
            return this.antiAliasTextField;
        }
        set
        {
            this.antiAliasTextField = value;
        }
    }

    public bool AntiAliasGraphics
    {
        get
        {
            return this.antiAliasGraphicsField;
        }
        set
        {
            this.antiAliasGraphicsField = value;
        }
    }

    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool DisplayMaxValues
    {
        get
        {
            return this.displayMaxValuesField;
        }
        set
        {
            this.displayMaxValuesField = value;
        }
    }

    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool DisplayMinValues
    {
        get
        {
            return this.displayMinValuesField;
        }
        set
        {
            this.displayMinValuesField = value;
        }
    }

    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool DisplayAvgValues
    {
        get
        {
            return this.displayAvgValuesField;
        }
        set
        {
            this.displayAvgValuesField = value;
        }
    }

    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool DisplayConditions
    {
        get
        {
            return this.displayConditionsField;
        }
        set
        {
            this.displayConditionsField = value;
        }
    }

    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool DisplayRunName
    {
        get
        {
            return this.displayRunNameField;
        }
        set
        {
            this.displayRunNameField = value;
        }
    }

    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool DisplayTitle
    {
        get
        {
            return this.displayTitleField;
        }
        set
        {
            this.displayTitleField = value;
        }
    }

    [System.ComponentModel.DefaultValueAttribute(10)]
    public double PreferedMinForAFR
    {
        get
        {
            return this.preferedMinForAFRField;
        }
        set
        {
            this.preferedMinForAFRField = value;
        }
    }

    [System.ComponentModel.DefaultValueAttribute(18)]
    public double PreferedMaxForAFR
    {
        get
        {
            return this.preferedMaxForAFRField;
        }
        set
        {
            this.preferedMaxForAFRField = value;
        }
    }

    [System.ComponentModel.DefaultValueAttribute(0.8)]
    public double PreferedMinForLambda
    {
        get
        {
            return this.preferedMinForLambdaField;
        }
        set
        {
            this.preferedMinForLambdaField = value;
        }
    }

    [System.ComponentModel.DefaultValueAttribute(1.2)]
    public double PreferedMaxForLambda
    {
        get
        {
            return this.preferedMaxForLambdaField;
        }
        set
        {
            this.preferedMaxForLambdaField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "1.1.4322.573")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="GraphTemplateSchema")]
public class AxisSetingsType {

    private GraphChannelIDType channelIDField;

    private double minValueField;

    private double maxValueField;

    public GraphChannelIDType ChannelID
    {
        get
        {
            return this.channelIDField;
        }
        set
        {
            this.channelIDField = value;
        }
    }

    public double MinValue
    {
        get
        {
            return this.minValueField;
        }
        set
        {
            this.minValueField = value;
        }
    }

    public double MaxValue
    {
        get
        {
            return this.maxValueField;
        }
        set
        {
            this.maxValueField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "1.1.4322.573")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="GraphTemplateSchema")]
public class GraphChannelIDType {

    private ushort deviceTypeField;

    private byte indexField;

    private ushort channelTypeField;

    private uint deviceChannelField;

    public ushort DeviceType
    {
        get
        {
            return this.deviceTypeField;
        }
        set
        {
            this.deviceTypeField = value;
        }
    }

    public byte Index
    {
        get
        {
            return this.indexField;
        }
        set
        {
            this.indexField = value;
        }
    }

    public ushort ChannelType
    {
        get
        {
            return this.channelTypeField;
        }
        set
        {
            this.channelTypeField = value;
        }
    }

    public uint DeviceChannel
    {
        get
        {
            return this.deviceChannelField;
        }
        set
        {
            this.deviceChannelField = value;
        }
    }
}
