// Stand-in for the host platform's UI elements: each helper makes an element of its kind, Set...
// records a setting, With... adds the child's element, and SetCount, SetData and WithTextBox keep a
// binding to the model's member that the host reads when it draws the screen.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Dynamicweb.UI.Elements.Displays.Charts;

namespace Dynamicweb.UI.Elements
{
    public class Element
    {
        public string Kind { get; set; }
        public Dictionary<string, object> Settings { get; } = new Dictionary<string, object>();
        public Dictionary<string, LambdaExpression> Bindings { get; } = new Dictionary<string, LambdaExpression>();
        public List<Element> Children { get; } = new List<Element>();
    }

    public class ElementBuilderFactory<TModel>
    {
        public ElementBuilder<TModel> Create(string kind)
        {
            return new ElementBuilder<TModel> { Element = new Element { Kind = kind } };
        }
    }

    public class ElementBuilder<TModel>
    {
        public Element Element { get; set; }

        public ElementBuilder<TModel> SetColumns(int columns)
        {
            return Set("Columns", columns);
        }

        public ElementBuilder<TModel> SetTitle(string title)
        {
            return Set("Title", title);
        }

        public ElementBuilder<TModel> SetColor(string color)
        {
            return Set("Color", color);
        }

        public ElementBuilder<TModel> SetDataSource(string url)
        {
            return Set("DataSource", url);
        }

        public ElementBuilder<TModel> SetChartType(ChartType chartType)
        {
            return Set("ChartType", chartType);
        }

        public ElementBuilder<TModel> SetCount(Expression<Func<TModel, int>> count)
        {
            Element.Bindings["Count"] = count;
            return this;
        }

        public ElementBuilder<TModel> SetData(Expression<Func<TModel, ChartData>> data)
        {
            Element.Bindings["Data"] = data;
            return this;
        }

        public ElementBuilder<TModel> WithWidgetCard(ElementBuilder<TModel> widgetCard)
        {
            return With(widgetCard);
        }

        public ElementBuilder<TModel> WithCard(ElementBuilder<TModel> card)
        {
            return With(card);
        }

        public ElementBuilder<TModel> WithSection(ElementBuilder<TModel> section)
        {
            return With(section);
        }

        public ElementBuilder<TModel> WithTeaser(ElementBuilder<TModel> teaser)
        {
            return With(teaser);
        }

        public ElementBuilder<TModel> WithDataListView(ElementBuilder<TModel> dataListView)
        {
            return With(dataListView);
        }

        public ElementBuilder<TModel> WithChart(ElementBuilder<TModel> chart)
        {
            return With(chart);
        }

        public ElementBuilder<TModel> WithTextBox(Expression<Func<TModel, string>> value)
        {
            var textBox = new Element { Kind = "TextBox" };
            textBox.Bindings["Value"] = value;
            Element.Children.Add(textBox);
            return this;
        }

        private ElementBuilder<TModel> Set(string name, object value)
        {
            Element.Settings[name] = value;
            return this;
        }

        private ElementBuilder<TModel> With(ElementBuilder<TModel> child)
        {
            Element.Children.Add(child.Element);
            return this;
        }
    }
}

namespace Dynamicweb.UI.Elements.Screens
{
    public static class ScreenHelper
    {
        public static ElementBuilder<TModel> Screen<TModel>(ElementBuilderFactory<TModel> factory)
        {
            return factory.Create("Screen");
        }
    }
}

namespace Dynamicweb.UI.Elements.Layouts
{
    public static class WidgetCardHelper
    {
        public static ElementBuilder<TModel> WidgetCard<TModel>(ElementBuilderFactory<TModel> factory)
        {
            return factory.Create("WidgetCard");
        }
    }

    public static class CardHelper
    {
        public static ElementBuilder<TModel> Card<TModel>(ElementBuilderFactory<TModel> factory)
        {
            return factory.Create("Card");
        }
    }

    public static class SectionHelper
    {
        public static ElementBuilder<TModel> Section<TModel>(ElementBuilderFactory<TModel> factory)
        {
            return factory.Create("Section");
        }
    }
}

namespace Dynamicweb.UI.Elements.Displays
{
    public static class TeaserHelper
    {
        public static ElementBuilder<TModel> Teaser<TModel>(ElementBuilderFactory<TModel> factory)
        {
            return factory.Create("Teaser");
        }
    }

    public static class DataListViewHelper
    {
        public static ElementBuilder<TModel> DataListView<TModel>(ElementBuilderFactory<TModel> factory)
        {
            return factory.Create("DataListView");
        }
    }
}

namespace Dynamicweb.UI.Elements.Displays.Charts
{
    public static class ChartHelper
    {
        public static ElementBuilder<TModel> Chart<TModel>(ElementBuilderFactory<TModel> factory)
        {
            return factory.Create("Chart");
        }
    }

    public class ChartData
    {
        public string[] Labels { get; set; }
        public List<double> Series { get; set; }
    }

    public enum ChartType
    {
        PIE,
        LINE,
        BAR
    }
}
