namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Место штампа электронной подписи в PDF: страница (с 0) и левый верхний угол в пунктах от левого верхнего угла
    /// страницы.
    /// </summary>
    public class SignField
    {
        public int Page { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
    }
}
